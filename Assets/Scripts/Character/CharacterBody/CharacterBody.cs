using UnityEngine;

/// <summary>
/// All movement goes through rb.linearVelocity, so the Rigidbody is required and fetched in Awake.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class CharacterBody : MonoBehaviour
{
    [SerializeField]
    private bool isMask = false;
    [SerializeField]
    private float moveSpeed = 10f;
    [SerializeField]
    private float wallCheckDistance = 1f;

    protected Rigidbody rb;

    public bool isMovingAtWall = false;
    public bool IsMask => isMask;
    public bool IsPossessed { get; set; } = false;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    public void MoveAction(Vector2 direction)
    {
        Vector3 moveDirection = new Vector3(direction.x, 0f, direction.y);
        // Hits on other characters do not count as walls, so wandering AI only turns away from
        // scenery.
        isMovingAtWall = Physics.Raycast(transform.position, moveDirection.normalized, out RaycastHit hit, wallCheckDistance)
            && hit.collider.GetComponentInParent<CharacterBody>() == null;

        // The length of direction scales the speed: a multiplier of 0.2 with moveSpeed 10 gives 2
        // units per second.
        Vector3 velocity = moveDirection * moveSpeed;
        // Y is kept so gravity and vertical actions are not overwritten.
        rb.linearVelocity = new Vector3(velocity.x, rb.linearVelocity.y, velocity.z);
    }

    public void RemoveLinearVelocity()
    {
        rb.linearVelocity = Vector3.zero;
    }

    /// <summary>
    /// The AI controllers skip their state logic once IsPossessed is true.
    /// </summary>
    public virtual void OnPossess(PlayerController pc)
    {
        IsPossessed = true;
    }

    // The end of the mask's attach animation: the possession completes.
    public void FinishAttach()
    {
        // possessedCharacter is set before the mask is hidden and listeners run, so IsPossessing
        // is already true for them.
        PlayerController pc = GameManager.Instance.playerController;
        pc.possessedCharacter = this;
        GameManager.Instance.maskCharacterBody.gameObject.SetActive(false);
        OnPossess(pc);
        pc.OnPossessedCharacter.Invoke(this);
    }

    public virtual void GenericAction1()
    {
    }

    public virtual void GenericAction2()
    {
    }

    public virtual void GenericAction3()
    {
    }

    public virtual void EndGenericAction1()
    {
    }

    public virtual void EndGenericAction3()
    {
    }
}
