/*
 * Checks the TownLevel game flow: objectives completed by tag triggers, fun police spawning, the
 * final goal's possession gate and win, the opening cutscene starting the game, and the game-over
 * screen. Each test starts from the base constructor's fresh scene load and advances time with
 * Host.Run between actions and asserts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;
using Xunit;

public class GameFlowTests : TownLevelTest
{
    /// <summary>
    /// Recounts every AIC_FunPolice in the scene, unsorted, on each read.
    /// </summary>
    private static int FunPoliceCount => Object.FindObjectsByType<AIC_FunPolice>(FindObjectsSortMode.None).Length;

    [Fact]
    public void TagTriggerCompletesItsObjectiveOnceForItsTagAndThenAllAreDone()
    {
        Objective hydrant = Find<Objective>("Hydrant");
        int allDone = 0;
        GameState.Instance.OnAllObjectivesCompleted.AddListener(() => allDone++);
        // A pigeon on the hydrant must not complete it; only the dog's tag counts.
        GameObject.Find("Pigeon").transform.position = hydrant.transform.position;
        Host.Run(0.1f);
        Assert.False(hydrant.IsCompleted);

        Transform dog = GameObject.Find("Dog").transform;
        // The dog enters, leaves to a far point, then re-enters, so the counts of one completion
        // and one all-done event show the second entry is ignored.
        foreach (Vector3 place in new[] { hydrant.transform.position, new Vector3(40f, 0f, 40f), hydrant.transform.position })
        {
            dog.position = place;
            Host.Run(0.1f);
        }
        Assert.True(hydrant.IsCompleted);
        Assert.Equal(1, GameState.Instance.NumCompletedObjectives);
        Assert.Equal(1, allDone);
    }

    [Fact]
    public void SpawnerSendsOneFunPoliceAtStartAndOneMorePerObjective()
    {
        Assert.Equal(1, FunPoliceCount);
        Find<Objective>("Hydrant").CompleteObjective();
        Assert.Equal(2, FunPoliceCount);
    }

    [Fact]
    public void FinalGoalRefusesPossessionUntilAllObjectivesAreDoneThenPossessingItWins()
    {
        CharacterBody goal = Find<CharacterBody>("FinalGoal");
        int won = 0;
        GameState.Instance.OnPlayerWon.AddListener(() => won++);
        // Before any objective is done, possession is refused and the player stays unpossessing.
        Possess(goal);
        Assert.False(Player.IsPossessing);

        Find<Objective>("Hydrant").CompleteObjective();
        Possess(goal);
        Assert.Same(goal, Player.possessedCharacter);
        Assert.Equal(1, won);
        // Winning stops the game by leaving time scale at zero.
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void OpeningCutscenePlaysAtLevelStartAndItsEndBeginsTheGame()
    {
        int begun = 0;
        GameState.Instance.OnGameInitializing.AddListener(() => begun++);
        // At 1.5 seconds the cutscene is still playing; by 2.5 seconds its end has begun the game
        // exactly once.
        Host.Run(1.5f);
        Assert.Equal(0, begun);
        Host.Run(1f);
        Assert.Equal(1, begun);
    }

    [Fact]
    public void GameOverIsHiddenThenShowsLoseOrWinAndMainMenuLoadsTheMenuAndResumes()
    {
        GameOver gameOver = Find<GameOver>("GameOver");
        VisualElement screen = gameOver.GetComponent<UIDocument>().rootVisualElement;
        Assert.Equal(Visibility.Hidden, screen.style.visibility);

        GameManager.Instance.PlayerLost();
        Assert.Equal(Visibility.Visible, screen.style.visibility);
        Assert.Same(gameOver.loseBackground, screen.style.backgroundImage.sprite);
        GameManager.Instance.PlayerWon();
        Assert.Same(gameOver.winBackground, screen.style.backgroundImage.sprite);

        // Clicking the menu button must load the menu scene and restore time scale to 1.
        PressMainMenu();
        Assert.Equal(Globals.MAIN_MENU_SCENE_NAME, SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }
}
