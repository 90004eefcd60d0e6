using UnityEngine;
using UnityEngine.Events;

public class PlayerController : MonoBehaviour
{
    public CharacterBody possessedCharacter;
    public bool IsPossessing => possessedCharacter != null;

    public UnityEvent<CharacterBody> OnPossessedCharacter = new UnityEvent<CharacterBody>();
    public UnityEvent OnUnpossessedCharacter = new UnityEvent();

    // The mask jumps on: its attach animation ends in CharacterBody.FinishAttach.
    public void Possess(CharacterBody body)
    {
        // Ignored while already possessing, or when the body is not on the Character layer.
        if (IsPossessing || body.gameObject.layer != LayerMask.NameToLayer("Character"))
        {
            return;
        }

        // Possession completes later in CharacterBody.FinishAttach. Until then IsPossessing stays
        // false.
        body.GetComponentInChildren<MaskAttachVisual>().BeginAttach();
    }

    public void Unpossess()
    {
        // Cleared before the event so listeners already see IsPossessing as false. The mask
        // reappears where the body is.
        CharacterBody body = possessedCharacter;
        possessedCharacter = null;
        body.IsPossessed = false;
        body.GetComponentInChildren<MaskAttachVisual>().HideAttach();

        GameObject mask = GameManager.Instance.maskCharacterBody.gameObject;
        mask.transform.position = body.transform.position;
        mask.SetActive(true);
        OnUnpossessedCharacter.Invoke();
    }
}
