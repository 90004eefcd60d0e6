/// <summary>
/// Shared scene-name strings that are passed to the game manager's scene loader.
/// </summary>
public static class Globals
{
    // SCENE NAMES
    public static string MAIN_MENU_SCENE_NAME = "MainMenu";
    public static string GAMEPLAY_SCENE_NAME = "TownLevel";
}
