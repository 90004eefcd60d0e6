/*
 * Makes an unpossessed dog alternate between standing still and walking in a random direction.
 * Each phase lasts a random time drawn from stateTimeRange. Update runs the state machine only
 * when the body is not possessed. SwitchState resets currentStateTime, rolls the next duration,
 * and sets up the new state.
 */
using UnityEngine;

public class AIC_Dog : AIController
{
    public enum AIState_Dog
    {
        Idle, Wander
    }

    [SerializeField] private Vector2 stateTimeRange = new Vector2(5, 10);
    private float targetStateTime = 0;

    [SerializeField] private float moveSpeedMultiplier = 0.2f;

    protected AIState_Dog currentState = AIState_Dog.Idle;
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
            case AIState_Dog.Idle:
                IdleAction();
                break;
            case AIState_Dog.Wander:
                WanderAction();
                break;
            default:
                Debug.LogWarning(gameObject.name + ": Something went wrong!", gameObject);
                break;
        }
    }

    private void SwitchState(AIState_Dog newState)
    {
        currentState = newState;
        currentStateTime = 0;
        // With the default (5, 10), each phase lasts between 5 and 10.
        targetStateTime = Random.Range(stateTimeRange.x, stateTimeRange.y);

        switch (currentState)
        {
            case AIState_Dog.Idle:
                characterBody.MoveAction(Vector2.zero);
                break;
            case AIState_Dog.Wander:
                // Normalizing the point inside the unit circle gives length 1, so the multiplier
                // alone sets the speed, for example 0.2.
                randomMoveDirection = Random.insideUnitCircle.normalized;
                break;
        }
    }
    protected virtual void IdleAction()
    {
        if (currentStateTime > targetStateTime)
        {
            SwitchState(AIState_Dog.Wander);
        }
    }
    protected virtual void WanderAction()
    {
        // A new direction is rolled whenever the body reports it is pushing into a wall; the phase
        // timer keeps running.
        if (characterBody.isMovingAtWall)
        {
            randomMoveDirection = Random.insideUnitCircle.normalized;
        }

        // Input is sent every frame so the dog keeps walking for the whole phase.
        characterBody.MoveAction(randomMoveDirection * moveSpeedMultiplier);

        if (currentStateTime > targetStateTime)
        {
            SwitchState(AIState_Dog.Idle);
        }
    }
}
