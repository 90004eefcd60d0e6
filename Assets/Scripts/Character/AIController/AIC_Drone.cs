/*
 * Runs an unpossessed drone through a fixed cycle: Idle, Ascend, Wander, Descend, then back to
 * Idle. Idle waits twice the rolled time. Ascend and Descend each hold one generic action on the
 * body for just over one second, then end it before switching. Wander moves slowly in a random
 * direction and rolls a new one at walls. Each entry into a state resets currentStateTime and
 * rolls a new targetStateTime.
 */
using UnityEngine;

public class AIC_Drone : AIController
{
    public enum AIState_Drone
    {
        Idle, Ascend, Wander, Descend
    }

    [SerializeField] private Vector2 stateTimeRange = new Vector2(5, 10);
    private float targetStateTime = 0;

    [SerializeField] private float moveSpeedMultiplier = 0.02f;

    protected AIState_Drone currentState = AIState_Drone.Idle;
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
            case AIState_Drone.Idle:
                IdleAction();
                break;
            case AIState_Drone.Ascend:
                AscendAction();
                break;
            case AIState_Drone.Wander:
                WanderAction();
                break;
            case AIState_Drone.Descend:
                DescendAction();
                break;
            default:
                Debug.LogWarning(gameObject.name + ": Something went wrong!", gameObject);
                break;
        }
    }

    private void SwitchState(AIState_Drone newState)
    {
        currentState = newState;
        currentStateTime = 0;
        targetStateTime = Random.Range(stateTimeRange.x, stateTimeRange.y);

        switch (currentState)
        {
            case AIState_Drone.Idle:
                characterBody.MoveAction(Vector2.zero);
                break;
            case AIState_Drone.Ascend:
                break;
            case AIState_Drone.Wander:
                randomMoveDirection = Random.insideUnitCircle.normalized;
                break;
            case AIState_Drone.Descend:
                break;
        }
    }

    protected virtual void IdleAction()
    {
        // The rolled time is doubled here. A roll of 7 means the drone idles until the timer
        // passes 14.
        if (currentStateTime > targetStateTime * 2)
        {
            SwitchState(AIState_Drone.Ascend);
        }
    }
    protected virtual void AscendAction()
    {
        // GenericAction1 is sent every frame while ascending. The rolled target is ignored and a
        // fixed 1-second limit applies.
        characterBody.GenericAction1();

        if (currentStateTime > 1)
        {
            // The action is ended before switching so it does not stay active during Wander.
            characterBody.EndGenericAction1();
            SwitchState(AIState_Drone.Wander);
        }
    }
    protected virtual void WanderAction()
    {
        if (characterBody.isMovingAtWall)
        {
            randomMoveDirection = Random.insideUnitCircle.normalized;
        }

        // The default multiplier of 0.02 gives an input of length 0.02, a tenth of the dog's.
        characterBody.MoveAction(randomMoveDirection * moveSpeedMultiplier);

        if (currentStateTime > targetStateTime)
        {
            SwitchState(AIState_Drone.Descend);
        }
    }
    protected virtual void DescendAction()
    {
        // Descend mirrors Ascend, using GenericAction3 and the same fixed 1-second limit.
        characterBody.GenericAction3();

        if (currentStateTime > 1)
        {
            characterBody.EndGenericAction3();
            SwitchState(AIState_Drone.Idle);
        }
    }
}
