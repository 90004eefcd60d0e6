/*
 * Scripts one playthrough of the town level and then an inspector session, printing each step.
 * Listeners are attached before the load so the game's first events are already printed. The dog
 * is then walked onto the hydrant, the mask moves to the final goal, and Main Menu is clicked on
 * the game over screen. Last, a weighted footsteps container is drawn in its custom inspector
 * under four simulated clicks.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

// The start: Unity's part (load TownLevel, run frames) and a player's (possess, walk, win, Main Menu).
UnityEngine.Random.InitState(1);
GameState.Instance.OnGameInitializing.AddListener(() => Console.WriteLine("> The opening cutscene ended: the game begins."));
GameState.Instance.OnAllObjectivesCompleted.AddListener(() => Console.WriteLine("> All objectives done: the final goal opens."));
GameState.Instance.OnPlayerWon.AddListener(() => Console.WriteLine("> The player won."));
GameState.Instance.OnPlayerLost.AddListener(() => Console.WriteLine("> The player lost."));
TownLevel.Load();
// TownLevel's cutscene director lasts 2.0 seconds, so these 2.5 seconds of frames let it end
// before the player acts.
Host.Run(2.5f);

PlayerController player = GameManager.Instance.playerController;
Possess("Dog");
CharacterBody dog = player.possessedCharacter;
Vector3 hydrant = GameObject.Find("Hydrant").transform.position;
// At most 500 steps of 0.02 s, which is ten seconds. The dog starts at (3, 0, 0), about 15.6 units
// from the hydrant at (15, 0, -10).
for (int i = 0; i < 500 && GameState.Instance.NumCompletedObjectives == 0; i++)
{
    Vector3 toHydrant = (hydrant - dog.transform.position).normalized;
    dog.MoveAction(new Vector2(toHydrant.x, toHydrant.z));
    Host.Run(Time.fixedDeltaTime);
}
player.Unpossess();
Possess("FinalGoal");

VisualElement gameOver = GameObject.Find("GameOver").GetComponent<UIDocument>().rootVisualElement;
Console.WriteLine($"> Game over screen: {gameOver.style.visibility}. Pressing Main Menu.");
// Q finds the Button by name depth first, and SendEvent runs the ClickEvent callbacks that button
// holds.
gameOver.Q<Button>("mainmenu-button").SendEvent(new ClickEvent());
Host.Run(1.5f);
Console.WriteLine($"> Scene: {SceneManager.GetActiveScene().name}, time scale {Time.timeScale}.");

RandomAudioContainer footsteps = ScriptableObject.CreateInstance<RandomAudioContainer>(new
{
    target = new GameObject("Speaker").transform,
    audioClips = new List<AudioClipWeight>
    {
        new AudioClipWeight { clip = new AudioClip { name = "Step A" }, weight = 3f },
        new AudioClipWeight { clip = new AudioClip { name = "Step B" }, weight = 1f },
    },
});
footsteps.name = "Footsteps";
Editor inspector = Editor.CreateEditor(footsteps, typeof(RandomAudioContainerEditor));
foreach (string click in new[] { null, "+", "Generate Output Container", "Track: Add Prefab Target" })
{
    Console.WriteLine(click == null ? "> The RandomAudioContainer inspector:" : $"> Clicking [{click}]:");
    GUILayout.clicked = click;
    inspector.OnInspectorGUI();
}
Console.WriteLine($"> {GameObject.Find("Footsteps Output")?.transform.parent?.name} holds the output container.");

void Possess(string name)
{
    CharacterBody body = GameObject.Find(name).GetComponent<CharacterBody>();
    player.Possess(body);
    TownLevel.PlayAttach(body);
    Console.WriteLine($"> Possessing: {player.possessedCharacter?.gameObject.name ?? "nothing"}");
}
