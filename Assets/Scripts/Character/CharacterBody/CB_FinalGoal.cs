/*
 * Goal body that moves onto the Character layer once all objectives complete; possessing it calls
 * GameManager.PlayerWon after the base possession logic.
 */
using UnityEngine;

public class CB_FinalGoal : CharacterBody
{
    protected virtual void Start()
    {
        GameState.Instance.OnAllObjectivesCompleted.AddListener(AllowPlayerAttach);
    }

    private void AllowPlayerAttach()
    {
        gameObject.layer = LayerMask.NameToLayer("Character");
    }

    public override void OnPossess(PlayerController pc)
    {
        base.OnPossess(pc);
        GameManager.Instance.PlayerWon();
    }
}
