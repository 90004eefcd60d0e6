using UnityEngine;

/// <summary>
/// BGMManager.OnPossess maps this type to harmony index 2. Actions 1 and 3 move it vertically.
/// </summary>
public class CB_Drone : CharacterBody
{
    [SerializeField]
    private float verticalSpeed = 2f;

    // Ascend
    public override void GenericAction1()
    {
        SetVerticalVelocity(verticalSpeed);
    }

    // Descend
    public override void GenericAction3()
    {
        SetVerticalVelocity(-verticalSpeed);
    }

    public override void EndGenericAction1()
    {
        SetVerticalVelocity(0f);
    }

    public override void EndGenericAction3()
    {
        SetVerticalVelocity(0f);
    }

    /// <summary>
    /// Only y is replaced, so horizontal velocity set by MoveAction is kept.
    /// </summary>
    private void SetVerticalVelocity(float speed)
    {
        rb.linearVelocity = new Vector3(rb.linearVelocity.x, speed, rb.linearVelocity.z);
    }
}
