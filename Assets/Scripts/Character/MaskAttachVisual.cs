/*
 * Shows the mask mesh and fires the animator's "Attach" trigger, then passes completion on to the
 * CharacterBody found among this object's parents when Start runs. HideAttach only hides the mesh
 * again.
 */
using UnityEngine;

public class MaskAttachVisual : MonoBehaviour
{
    private CharacterBody attachedBody;
    
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private GameObject maskMesh;

    private void Start()
    {
        attachedBody = GetComponentInParent<CharacterBody>();
    }

    public void BeginAttach()
    {
        maskMesh.SetActive(true);
        animator.SetTrigger("Attach");
    }
    
    public void FinishedAttach()
    {
        // Stays null if no parent has a CharacterBody, or if this runs before Start.
        if (attachedBody != null)
        {
            attachedBody.FinishAttach();
        }
    }

    public void HideAttach()
    {
        maskMesh.SetActive(false);
    }
}
