/*
 * Drives a non-possessed police character through Idle, Wander and Chase each frame, using the
 * elapsed-time counter that the base class advances before this subclass runs. Idle and Wander
 * switch to Chase when IsTargetNearby finds the mask body or the possessed body within range and
 * in sight. Chase falls back to Idle once neither is found. Idle and Wander also swap with each
 * other after a random duration drawn from stateTimeRange. Touching the mask body or the currently
 * possessed body ends the game through GameManager.PlayerLost.
 */
using UnityEngine;

public class AIC_FunPolice : AIController
{
    public enum AIState_FunPolice
    {
        Idle,
        Wander,
        Chase,
    }

    /// <summary>
    /// This starts at Idle, the first enum member, with targetStateTime at 0 and no SwitchState
    /// call. So the first Idle frame with any elapsed time goes straight to Wander unless a target
    /// is seen.
    /// </summary>
    protected AIState_FunPolice currentState;

    [SerializeField]
    private Vector2 stateTimeRange = new Vector2(5f, 10f);
    private float targetStateTime = 0f;

    [SerializeField]
    private float moveSpeedMultiplier = 0.15f;
    [SerializeField]
    private float chaseSpeedMultiplier = 0.2f;

    [SerializeField]
    private float maskDetectionRange = 15f;
    [SerializeField]
    private float possessedDetectionRange = 10f;

    [SerializeField]
    private float visionHeight = 1.5f;

    private Vector2 randomMoveDirection;

    protected override void Update()
    {
        // The base update must run first so that currentStateTime already includes this frame when
        // the state timers compare against it.
        base.Update();

        // While possessed, no AI input is sent, but the timer still grows in the base update.
        if (characterBody.IsPossessed)
        {
            return;
        }

        switch (currentState)
        {
            case AIState_FunPolice.Idle:
                IdleAction();
                break;

            case AIState_FunPolice.Wander:
                WanderAction();
                break;

            case AIState_FunPolice.Chase:
                ChaseAction();
                break;

            default:
                Debug.LogWarning(gameObject.name + ": Something went wrong!", gameObject);
                break;
        }
    }

    private void SwitchState(AIState_FunPolice newState)
    {
        currentState = newState;
        // Resetting the shared timer makes each state's duration count from the moment of the
        // switch. A target time is drawn for every state, though Chase never checks it.
        currentStateTime = 0;
        targetStateTime = Random.Range(stateTimeRange.x, stateTimeRange.y);

        switch (currentState)
        {
            case AIState_FunPolice.Idle:
                // A zero move stops the body instead of leaving the last wander or chase input in
                // effect.
                characterBody.MoveAction(Vector2.zero);
                break;

            case AIState_FunPolice.Wander:
                // The heading is a unit vector, so speed comes only from the multiplier.
                randomMoveDirection = Random.insideUnitCircle.normalized;
                break;

            case AIState_FunPolice.Chase:
                break;
        }
    }

    protected virtual void IdleAction()
    {
        // The target check runs before the timer, so a visible target takes priority over the
        // timed switch to Wander.
        if (IsTargetNearby(out Vector3 targetPosition))
        {
            SwitchState(AIState_FunPolice.Chase);
        }
        else if (currentStateTime > targetStateTime)
        {
            SwitchState(AIState_FunPolice.Wander);
        }
    }

    protected virtual void WanderAction()
    {
        if (IsTargetNearby(out Vector3 targetPosition))
        {
            SwitchState(AIState_FunPolice.Chase);
            return;
        }

        // A fresh random heading is drawn on each frame the body reports moving at a wall.
        if (characterBody.isMovingAtWall)
        {
            randomMoveDirection = Random.insideUnitCircle.normalized;
        }

        characterBody.MoveAction(randomMoveDirection * moveSpeedMultiplier);

        if (currentStateTime > targetStateTime)
        {
            SwitchState(AIState_FunPolice.Idle);
        }
    }

    protected virtual void ChaseAction()
    {
        if (!IsTargetNearby(out Vector3 targetPosition))
        {
            SwitchState(AIState_FunPolice.Idle);
            return;
        }

        // The direction is normalized in 3D and then flattened, with x and z becoming the 2D move
        // input. For example, toTarget (0.6, 0.8, 0) gives a move of (0.6, 0) × 0.2 = (0.12, 0),
        // so height difference slows the chase.
        Vector3 toTarget = (targetPosition - transform.position).normalized;
        Vector2 moveDirection = new Vector2(toTarget.x, toTarget.z);

        characterBody.MoveAction(moveDirection * chaseSpeedMultiplier);
    }

    protected bool IsTargetNearby(out Vector3 targetPosition)
    {
        // The position stays zero whenever the method returns false.
        targetPosition = Vector3.zero;

        if (GameManager.Instance == null || GameManager.Instance.playerController == null)
            return false;

        // The mask is checked first and wins when both are visible; it also uses the larger range
        // (15 against 10). Inactive mask objects are skipped.
        CharacterBody maskCharacter = GameManager.Instance.maskCharacterBody;
        if (maskCharacter != null && maskCharacter.gameObject.activeInHierarchy)
        {
            float distance = Vector3.Distance(transform.position, maskCharacter.transform.position);
            if (distance <= maskDetectionRange)
            {
                if (HasLineOfSight(maskCharacter.transform.position))
                {
                    targetPosition = maskCharacter.transform.position;
                    return true;
                }
            }
        }

        PlayerController playerController = GameManager.Instance.playerController;

        // When the player is not possessing a body, only the mask can be detected.
        if (!playerController.IsPossessing)
            return false;

        CharacterBody possessedCharacter = playerController.possessedCharacter;
        if (possessedCharacter != null)
        {
            float distance = Vector3.Distance(transform.position, possessedCharacter.transform.position);
            if (distance <= possessedDetectionRange)
            {
                if (HasLineOfSight(possessedCharacter.transform.position))
                {
                    targetPosition = possessedCharacter.transform.position;
                    return true;
                }
            }
        }
        return false;
    }

    private bool HasLineOfSight(Vector3 targetPosition)
    {
        // The ray runs from visionHeight above this body's origin to the same height above the
        // target's origin.
        Vector3 eyePosition = transform.position + Vector3.up * visionHeight;
        Vector3 targetEyePosition = targetPosition + Vector3.up * visionHeight;
        Vector3 directionToTarget = targetEyePosition - eyePosition;
        float distanceToTarget = directionToTarget.magnitude;

        // With no hit before the target distance, the line is clear. A hit blocks sight unless its
        // collider belongs to a CharacterBody whose origin is within 0.1 units of the target
        // position, that is, the target itself.
        if (Physics.Raycast(eyePosition, directionToTarget.normalized, out RaycastHit hit, distanceToTarget))
        {
            CharacterBody hitCharacterBody = hit.collider.GetComponentInParent<CharacterBody>();
            if (hitCharacterBody != null)
            {
                Vector3 hitCharPosition = hitCharacterBody.transform.position;
                if (Vector3.Distance(hitCharPosition, targetPosition) < 0.1f)
                {
                    return true;
                }
            }

            return false;
        }
        return true;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // GetComponentInParent lets a hit on a child collider resolve to the owning body.
        CharacterBody collidedCharacterBody = collision.collider.GetComponentInParent<CharacterBody>();
        if (collidedCharacterBody != null)
        {
            if (collidedCharacterBody.IsMask)
            {
                Debug.Log("Mask Caught!");
                TriggerPlayerCaught();
                return;
            }
            else
            {
                // A non-mask body only counts when it is exactly the body the player currently
                // possesses.
                PlayerController playerController = GameManager.Instance.playerController;
                if (playerController.IsPossessing)
                {
                    CharacterBody possessedCharacter = playerController.possessedCharacter;
                    if (possessedCharacter != null && collidedCharacterBody == possessedCharacter)
                    {
                        Debug.Log("Possessed Character Caught!");
                        TriggerPlayerCaught();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Being public, this lets other code end the game the same way a catch does.
    /// </summary>
    public void TriggerPlayerCaught()
    {
        GameManager.Instance.PlayerLost();
    }
}
