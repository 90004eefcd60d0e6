/*
 * Shows an end-of-game screen with a win or lose background once game state reports the outcome,
 * and sends the player back to the main menu. UI elements are looked up in OnEnable, while the
 * game-state listeners attach in Start. Start also hides the screen, so it stays invisible until
 * an outcome event arrives.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

public class GameOver : MasterUI
{
    // This is the root of the UI we are creating
    private VisualElement root;
    private Button mainmenuButton;

    public Sprite winBackground;
    public Sprite loseBackground;

    private void OnEnable()
    {
        // Get the root element rendered by the UI Document
        root = GetComponent<UIDocument>().rootVisualElement;
        mainmenuButton = root.Q<Button>("mainmenu-button");

        // This is paired with the unregister in OnDisable, so re-enabling doesn't add a duplicate
        // click handler.
        mainmenuButton.RegisterCallback<ClickEvent>(MainMenuButtonPressed);
        RegisterButtonSFX(mainmenuButton);
    }

    private void OnDisable()
    {
        mainmenuButton.UnregisterCallback<ClickEvent>(MainMenuButtonPressed);
        UnregisterButtonSFX(mainmenuButton);
    }

    private void Start()
    {
        GameState.Instance.OnPlayerWon.AddListener(ReceivedOnPlayerWon);
        GameState.Instance.OnPlayerLost.AddListener(ReceivedOnPlayerLost);

        // Start runs after OnEnable, so root is already set when the screen is hidden.
        HideMenu();
    }

    private void OnDestroy()
    {
        GameState.Instance.OnPlayerWon.RemoveListener(ReceivedOnPlayerWon);
        GameState.Instance.OnPlayerLost.RemoveListener(ReceivedOnPlayerLost);
    }

    private void MainMenuButtonPressed(ClickEvent evt)
    {
        GameManager.Instance.LoadScene(Globals.MAIN_MENU_SCENE_NAME);
        GameManager.Instance.ResumeGame();
    }

    private void ReceivedOnPlayerWon()
    {
        ShowMenu(playerLost: false);
    }

    private void ReceivedOnPlayerLost()
    {
        ShowMenu(playerLost: true);
    }

    private void HideMenu()
    {
        root.style.visibility = Visibility.Hidden;
    }

    private void ShowMenu(bool playerLost)
    {
        if (playerLost)
        {
            // Only the background differs between outcomes; the same button serves both.
            root.style.backgroundImage = new StyleBackground(loseBackground);
        }
        else
        {
            root.style.backgroundImage = new StyleBackground(winBackground);
        }

        root.style.visibility = Visibility.Visible;
    }
}
