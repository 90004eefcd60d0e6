/*
 * Moves an unpossessed car forward in timed bursts and sends it back to its start point when it
 * arrives or strays. Update runs a two-state machine: Idle and Drive swap after a random time
 * drawn from stateTimeRange. FixedUpdate does the position checks. Both skip their own work while
 * the body is possessed.
 */
using UnityEngine;

public class AIC_Car : AIController
{
    public enum AIState_Car
    {
        Idle, Drive
    }

    [SerializeField] private Transform start, destination;
    /// <summary>
    /// The failsafe only fires when the body is farther than this from both points. With 50, a car
    /// 60 from destination but 40 from start is left alone.
    /// </summary>
    [SerializeField] private float failsafeDistance = 50;

    [SerializeField] private Vector2 stateTimeRange = new Vector2(3, 5);
    private float targetStateTime = 0;

    [SerializeField] private float moveSpeedMultiplier = 0.2f;

    protected AIState_Car currentState = AIState_Car.Idle;
    private Vector2 randomMoveDirection;

    private void Start()
    {
        // Copies the body's starting facing onto start so the failsafe reset can restore it.
        start.rotation = characterBody.transform.rotation;
    }

    protected override void Update()
    {
        // base.Update runs before the possession check, so it still runs while possessed.
        base.Update();

        if (characterBody.IsPossessed)
        {
            return;
        }

        switch (currentState)
        {
            case AIState_Car.Idle:
                IdleAction();
                break;
            case AIState_Car.Drive:
                DriveAction();
                break;
            default:
                Debug.LogWarning(gameObject.name + ": Something went wrong!", gameObject);
                break;
        }
    }
    private void SwitchState(AIState_Car newState)
    {
        currentState = newState;
        currentStateTime = 0;
        // With the default (3, 5), the next switch comes after a float between 3 and 5.
        targetStateTime = Random.Range(stateTimeRange.x, stateTimeRange.y);

        switch (currentState)
        {
            case AIState_Car.Idle:
                // Entering Idle sends zero input once to stop the car. Drive needs nothing here
                // because DriveAction sends input every frame.
                characterBody.MoveAction(Vector2.zero);
                break;
            case AIState_Car.Drive:
                break;
        }
    }
    protected virtual void IdleAction()
    {
        if (currentStateTime > targetStateTime)
        {
            SwitchState(AIState_Car.Drive);
        }
    }
    protected virtual void DriveAction()
    {
        // Input is (0, 0.2) with the default multiplier, sent again each frame while driving.
        characterBody.MoveAction(Vector2.up * moveSpeedMultiplier);

        if (currentStateTime > targetStateTime)
        {
            SwitchState(AIState_Car.Idle);
        }
    }

    private void FixedUpdate()
    {
        if (characterBody.IsPossessed)
        {
            return;
        }

        // Arriving within 1 unit moves the body back to start but keeps its rotation. Clearing
        // velocity stops it from carrying momentum away from start.
        if (Vector3.Distance(characterBody.transform.position, destination.position) < 1)
        {
            characterBody.transform.position = start.position;
            characterBody.RemoveLinearVelocity();
        }

        if (Vector3.Distance(characterBody.transform.position, destination.position) > failsafeDistance
            && Vector3.Distance(characterBody.transform.position, start.position) > failsafeDistance)
        {
            characterBody.transform.SetPositionAndRotation(start.position, start.rotation);
            characterBody.RemoveLinearVelocity();
        }
    }
}
