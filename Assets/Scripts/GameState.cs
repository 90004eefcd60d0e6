using UnityEngine.Events;

// What the game tells its listeners; it outlives scenes.
public class GameState
{
    /// <summary>
    /// Created once for the whole run. Listeners added here stay across scene loads unless removed.
    /// </summary>
    public static GameState Instance { get; } = new GameState();

    public UnityEvent OnGameInitializing = new UnityEvent();
    public UnityEvent OnGamePaused = new UnityEvent();
    public UnityEvent OnGameResumed = new UnityEvent();
    public UnityEvent OnPlayerWon = new UnityEvent();
    public UnityEvent OnPlayerLost = new UnityEvent();
    public UnityEvent OnAllObjectivesCompleted = new UnityEvent();
    public UnityEvent<ObjectiveType> OnObjectiveCompleted = new UnityEvent<ObjectiveType>();

    public int NumCompletedObjectives;
}
