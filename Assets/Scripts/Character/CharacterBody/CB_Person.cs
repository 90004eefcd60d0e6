using UnityEngine;

/// <summary>
/// BGMManager.OnPossess maps this type to harmony index 1.
/// </summary>
public class CB_Person : CharacterBody
{
    [SerializeField]
    private Animator animator;

    // Wave
    public override void GenericAction2()
    {
        animator.SetTrigger("Wave");
    }
}
