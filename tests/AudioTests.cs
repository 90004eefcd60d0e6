using System;
using System.IO;
using System.Linq;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AudioTests : TownLevelTest
{
    private static RandomAudioContainer Container(Transform target, params (AudioClip clip, float weight)[] entries)
    {
        return ScriptableObject.CreateInstance<RandomAudioContainer>(new
        {
            target,
            audioClips = entries.Select(e => new AudioClipWeight { clip = e.clip, weight = e.weight }).ToList(),
        });
    }

    private static float Gain(string group)
    {
        TownLevel.MasterMixer.GetFloat(group, out float gain);
        return gain;
    }

    [Fact]
    public void RandomClipFollowsTheWeightsAndNeverPicksEntriesWithoutClipOrWeight()
    {
        AudioClip a = new AudioClip();
        AudioClip b = new AudioClip();
        RandomAudioContainer container = Container(null, (a, 3f), (null, 5f), (b, 1f), (new AudioClip(), 0f));

        int picksOfA = 0;
        for (int i = 0; i < 4000; i++)
        {
            AudioClip clip = container.GetRandomClip();
            Assert.True(clip == a || clip == b);
            picksOfA += clip == a ? 1 : 0;
        }

        Assert.InRange(picksOfA, 2800, 3200);
        Assert.Null(Container(null, (null, 1f)).GetRandomClip());
    }

    [Fact]
    public void InspectorShowsChancesAddsAnEntryAndRunsItsTwoButtons()
    {
        AudioClip a = new AudioClip { name = "A" };
        Transform speaker = new GameObject("Speaker").transform;
        RandomAudioContainer container = Container(speaker, (a, 3f), (null, 4f), (new AudioClip(), 1f));
        container.name = "Steps";
        Editor inspector = Editor.CreateEditor(container, typeof(RandomAudioContainerEditor));
        string[] Draw(string click)
        {
            TextWriter console = Console.Out;
            StringWriter screen = new StringWriter();
            Console.SetOut(screen);
            GUILayout.clicked = click;
            inspector.OnInspectorGUI();
            Console.SetOut(console);
            return screen.ToString().Split(Environment.NewLine);
        }

        string[] drawn = Draw("+");
        Assert.Contains("pitchRange: (0.9, 1.1)", drawn);
        Assert.Equal(new[] { "FloatField: 75", "FloatField: 0", "FloatField: 25" }, drawn.Where(l => l.StartsWith("FloatField")));
        drawn = Draw("Generate Output Container");
        Assert.Contains("audioClips[3].clip: None", drawn);
        Assert.Contains("audioClips[3].weight: 1", drawn);
        Assert.Contains("target: Speaker", drawn);

        GameObject output = GameObject.Find("Steps Output");
        Assert.NotNull(output.GetComponent<AudioSource>().clip);
        Assert.True(output.GetComponent<AudioSource>().isPlaying);
        Draw("Track: Add Prefab Target");
        Assert.Same(speaker, output.transform.parent);
    }

    [Fact]
    public void AudioManagerFadesTheMenuMusicByScenePausesWithTheGameAndPlaysTheButtonSound()
    {
        AudioSource[] sources = UnityEngine.Object.FindObjectsByType<AudioSource>(FindObjectsSortMode.None);
        AudioSource menuMusic = sources.Single(s => s.clip?.name == "MainMenuTheme");
        Host.Run(1.5f);
        Assert.True(menuMusic.isPlaying);
        Assert.Equal(0f, menuMusic.volume, 0.05);

        GameManager.Instance.PlayerLost();
        Assert.True(AudioListener.pause);
        PressMainMenu();
        Assert.False(AudioListener.pause);
        Assert.Contains(sources, s => s.clip?.name == "Click" && s.isPlaying);
        Host.Run(1.5f);
        Assert.Equal(1f, menuMusic.volume, 0.05);
    }

    [Fact]
    public void BGMManagerLayersFollowPossessionAndObjectivesAndFallSilentAtTheMainMenu()
    {
        Host.Run(2.5f);
        Assert.Equal(new[] { 0f, -80f, -80f, -80f, -80f, 0f, -80f }, new[] { "base[0]", "melody[0]", "harmony1[0]", "harmony2[0]", "harmony3[0]", "funPolice[0]", "funPolice[1]" }
            .Select(g => g == "melody[0]" ? Gain("melody[0]") + Gain("melody[1]") : Gain(g)));
        Assert.All(UnityEngine.Object.FindObjectsByType<AudioSource>(FindObjectsSortMode.None).Where(s => s.clip != null), s => Assert.True(s.isPlaying));

        Possess(Find<CharacterBody>("Dog"));
        Find<Objective>("Hydrant").CompleteObjective();
        Host.Run(1.5f);
        Assert.Equal(new[] { -80f, 0f, -80f, 0f }, new[] { Gain("harmony1[0]"), Gain("harmony2[0]"), Gain("harmony3[0]"), Gain("funPolice[1]") });
        Player.Unpossess();
        Host.Run(1.5f);
        Assert.Equal(-80f, Gain("harmony2[0]"));

        AudioSource[] music = UnityEngine.Object.FindObjectsByType<AudioSource>(FindObjectsSortMode.None).Where(s => s.clip?.name == "base[0]").ToArray();
        SceneManager.LoadScene(Globals.MAIN_MENU_SCENE_NAME);
        Assert.Equal(-80f, Gain("harmony1[0]"));
        Host.Run(1.5f);
        Assert.Equal(-80f, Gain("base[0]"));
        Assert.Equal(-80f, Gain("funPolice[0]"));
        Assert.False(music.Single().isPlaying);

        SceneManager.LoadScene(Globals.MAIN_MENU_SCENE_NAME);
        Host.Run(0.5f);
        TownLevel.Load();
        Host.Run(1.5f);
        Assert.True(music.Single().isPlaying);
        Assert.Equal(0f, Gain("base[0]"));
    }
}
