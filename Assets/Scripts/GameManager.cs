using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    public PlayerController playerController;
    public CharacterBody maskCharacterBody;
    [SerializeField]
    private CutsceneManager cutsceneManager;

    private void Awake()
    {
        // The most recent Awake wins, so a reloaded scene replaces the instance.
        Instance = this;
    }

    private void Start()
    {
        // GameState outlives scenes, so the count is reset each time this scene starts.
        GameState.Instance.NumCompletedObjectives = 0;
        cutsceneManager.PlayOpeningCutscene();
    }

    public void EndCutscene()
    {
        GameState.Instance.OnGameInitializing.Invoke();
    }

    public void CompleteObjective(ObjectiveType type)
    {
        Debug.Log("Objective completed: " + Objective.objectiveDescriptions[type]);
        // Listeners run before the increment, so BGMManager still reads the old count and adds 1.
        GameState.Instance.OnObjectiveCompleted.Invoke(type);
        GameState.Instance.NumCompletedObjectives++;

        // With no Objective in the scene, TrueForAll returns true and the event fires.
        if (System.Array.TrueForAll(FindObjectsByType<Objective>(FindObjectsSortMode.None), o => o.IsCompleted))
        {
            GameState.Instance.OnAllObjectivesCompleted.Invoke();
        }
    }

    public void PlayerLost()
    {
        PauseGame();
        GameState.Instance.OnPlayerLost.Invoke();
    }

    public void PlayerWon()
    {
        PauseGame();
        GameState.Instance.OnPlayerWon.Invoke();
    }

    private void PauseGame()
    {
        // At timeScale 0, Time.deltaTime is 0, so deltaTime-based timers and fades stall until
        // ResumeGame restores 1.
        Time.timeScale = 0f;
        GameState.Instance.OnGamePaused.Invoke();
    }

    public void ResumeGame()
    {
        Time.timeScale = 1f;
        GameState.Instance.OnGameResumed.Invoke();
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
