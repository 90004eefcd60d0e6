/*
 * Cycles a non-possessed pigeon through Idle, Wander and Flying, and SwitchState gives each state
 * its own random duration range. When Idle runs out, it picks Wander 40%, Flying 50% or another
 * Idle 10% of the time; Wander and Flying both return to Idle. Flying moves faster and calls
 * GenericAction1 once per flapInterval. Entering Idle may call GenericAction3 with cawChance, and
 * take-off or landing may call GenericAction2 with poopChance.
 */
using UnityEngine;

public class AIC_Pigeon : AIController
{
    public enum AIState_Pigeon
    {
        Idle,
        Wander,
        Flying
    }

    /// <summary>
    /// The pigeon starts in Idle without passing through SwitchState, so the first idle period has
    /// no caw roll and ends on its first frame because targetStateTime is 0.
    /// </summary>
    protected AIState_Pigeon currentState;

    [SerializeField]
    private Vector2 idleTimeRange = new Vector2(2f, 5f);
    [SerializeField]
    private Vector2 wanderTimeRange = new Vector2(3f, 7f);
    [SerializeField]
    private Vector2 flyingTimeRange = new Vector2(2f, 4f);
    private float targetStateTime = 0f;

    [SerializeField]
    private float moveSpeedMultiplier = 0.1f;
    [SerializeField]
    private float flyingSpeedMultiplier = 0.15f;

    // Flying specific variables
    [SerializeField]
    private float flapInterval = 0.6f; // Time between each flap
    private float nextFlapTime = 0f;

    [SerializeField]
    [Range(0f, 1f)]
    private float poopChance = 0.2f;

    [SerializeField]
    [Range(0f, 1f)]
    private float cawChance = 0.4f;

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
            case AIState_Pigeon.Idle:
                IdleAction();
                break;

            case AIState_Pigeon.Wander:
                WanderAction();
                break;

            case AIState_Pigeon.Flying:
                FlyingAction();
                break;

            default:
                Debug.LogWarning(gameObject.name + ": Something went wrong!", gameObject);
                break;
        }
    }

    private void SwitchState(AIState_Pigeon newState)
    {
        currentState = newState;
        currentStateTime = 0;

        switch (currentState)
        {
            case AIState_Pigeon.Idle:
                // Each state draws its duration from its own range; Idle lasts 2 to 5 seconds by
                // default.
                targetStateTime = Random.Range(idleTimeRange.x, idleTimeRange.y);
                characterBody.MoveAction(Vector2.zero);
                // Random.value lies in [0, 1], so comparing against 0.4 gives about a 40% chance.
                if (Random.value < cawChance)
                    characterBody.GenericAction3();
                break;

            case AIState_Pigeon.Wander:
                targetStateTime = Random.Range(wanderTimeRange.x, wanderTimeRange.y);
                randomMoveDirection = Random.insideUnitCircle.normalized;
                break;

            case AIState_Pigeon.Flying:
                targetStateTime = Random.Range(flyingTimeRange.x, flyingTimeRange.y);
                randomMoveDirection = Random.insideUnitCircle.normalized;
                // With zero, the first flap happens on the first Flying frame, since
                // currentStateTime >= 0 holds at once.
                nextFlapTime = 0f; // Reset flap timer
                break;
        }
    }

    protected virtual void IdleAction()
    {
        if (currentStateTime > targetStateTime)
        {
            // A single draw is split into bands: below 0.4 gives Wander, 0.4 to 0.9 gives Flying,
            // and the rest repeats Idle. Repeating Idle reruns its entry, including a new caw
            // roll.
            float rand = Random.value;
            if (rand < 0.4f)
            {
                SwitchState(AIState_Pigeon.Wander);
            }
            else if (rand < 0.9f)
            {
                SwitchState(AIState_Pigeon.Flying);
                // Poop is rolled at take-off here and again on landing in FlyingAction, so one
                // flight can trigger GenericAction2 twice.
                TryPoop();
            }
            else
                SwitchState(AIState_Pigeon.Idle);
        }
    }

    protected virtual void WanderAction()
    {
        if (characterBody.isMovingAtWall)
        {
            randomMoveDirection = Random.insideUnitCircle.normalized;
        }

        characterBody.MoveAction(randomMoveDirection * moveSpeedMultiplier);

        if (currentStateTime > targetStateTime)
        {
            SwitchState(AIState_Pigeon.Idle);
        }
    }

    protected virtual void FlyingAction()
    {
        if (characterBody.isMovingAtWall)
        {
            randomMoveDirection = Random.insideUnitCircle.normalized;
        }

        if (currentStateTime >= nextFlapTime)
        {
            characterBody.GenericAction1();
            // Flaps are scheduled on the state timer; with 0.6 they fall on the first frames at or
            // after 0, 0.6, 1.2 seconds and so on.
            nextFlapTime = currentStateTime + flapInterval;
        }

        characterBody.MoveAction(randomMoveDirection * flyingSpeedMultiplier);

        if (currentStateTime > targetStateTime)
        {
            // The poop roll happens before the switch, while the pigeon is still in Flying.
            TryPoop();
            SwitchState(AIState_Pigeon.Idle);
        }
    }

    private void TryPoop()
    {
        if (Random.value < poopChance)
        {
            characterBody.GenericAction2();
        }
    }
}
