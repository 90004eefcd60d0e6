using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine is static: each test starts from a fresh load of the TownLevel scene that the start builds.
public abstract class TownLevelTest
{
    protected TownLevelTest()
    {
        Host.Run(1.3f); // what the last test left fading ends first
        // A previous win leaves the time scale at 0.
        Time.timeScale = 1f;
        // A fixed seed makes each test's random draws repeat.
        UnityEngine.Random.InitState(3);
        TownLevel.Load();
        Host.Run(Time.fixedDeltaTime);
    }

    protected static PlayerController Player => GameManager.Instance.playerController;

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static float Speed(CharacterBody body)
    {
        return body.GetComponent<Rigidbody>().linearVelocity.magnitude;
    }

    // Runs until the body stands still, as it does once its controller goes idle.
    protected static void AssertComesToRest(CharacterBody body)
    {
        // The cap of 1500 steps makes a body that never stops fail here rather than hang.
        for (int i = 0; i < 1500 && Speed(body) > 0f; i++)
        {
            Host.Run(Time.fixedDeltaTime);
        }
        Assert.Equal(0f, Speed(body));
    }

    protected static void Possess(CharacterBody body)
    {
        Player.Possess(body);
        // Tests check possession right after this call, so the attach plays out here too.
        TownLevel.PlayAttach(body);
    }

    protected static void PressMainMenu()
    {
        Find<UIDocument>("GameOver").rootVisualElement.Q<Button>("mainmenu-button").SendEvent(new ClickEvent());
    }
}
