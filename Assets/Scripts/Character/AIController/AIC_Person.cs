/*
 * Moves a non-possessed person character between Idle and Wander, each lasting a random time from
 * stateTimeRange measured with the base class's timer. While wandering, it picks a new random
 * heading whenever the body reports a wall. A collision with another CB_Person during Wander makes
 * this body perform GenericAction2.
 */
using UnityEngine;

public class AIC_Person : AIController
{
    public enum AIState_Person
    {
        Idle,
        Wander,
    }

    /// <summary>
    /// This starts at Idle with targetStateTime 0, so the first frame with elapsed time switches to
    /// Wander.
    /// </summary>
    protected AIState_Person currentState;

    [SerializeField]
    private Vector2 stateTimeRange = new Vector2(5f, 10f);
    private float targetStateTime = 0f;

    [SerializeField]
    private float moveSpeedMultiplier = 0.2f;

    private Vector2 randomMoveDirection;

    protected override void Update()
    {
        base.Update();

        if (characterBody.IsPossessed)
        {
            return;
        }

        switch (currentState)
        {
            case AIState_Person.Idle:
                IdleAction();
                break;

            case AIState_Person.Wander:
                WanderAction();
                break;

            default:
                Debug.LogWarning(gameObject.name + ": Something went wrong!", gameObject);
                break;
        }
    }

    private void SwitchState(AIState_Person newState)
    {
        currentState = newState;
        currentStateTime = 0;
        targetStateTime = Random.Range(stateTimeRange.x, stateTimeRange.y);

        switch (currentState)
        {
            case AIState_Person.Idle:
                characterBody.MoveAction(Vector2.zero);
                break;

            case AIState_Person.Wander:
                randomMoveDirection = Random.insideUnitCircle.normalized;
                break;
        }
    }

    protected virtual void IdleAction()
    {
        if (currentStateTime > targetStateTime)
        {
            SwitchState(AIState_Person.Wander);
        }
    }

    protected virtual void WanderAction()
    {
        if (characterBody.isMovingAtWall)
        {
            randomMoveDirection = Random.insideUnitCircle.normalized;
        }

        // Movement is applied before the timer check, so the last wander frame still moves and the
        // Idle switch then zeroes it.
        characterBody.MoveAction(randomMoveDirection * moveSpeedMultiplier);

        if (currentStateTime > targetStateTime)
        {
            SwitchState(AIState_Person.Idle);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Collisions are ignored while idle or possessed, so only an AI-driven wander reacts.
        if (currentState != AIState_Person.Wander || characterBody.IsPossessed)
            return;

        // Unlike the police, this looks for CharacterBody only on the collided GameObject, not on
        // its parents.
        CharacterBody collidedCharacterBody = collision.gameObject.GetComponent<CharacterBody>();
        if (collidedCharacterBody != null && collidedCharacterBody is CB_Person)
        {
            characterBody.GenericAction2();
        }
    }
}
