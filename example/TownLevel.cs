/*
 * Builds the gameplay scene from code and helps the example finish each possession. Load registers
 * Build as the scene's builder and then loads the scene, so Build runs inside
 * SceneManager.LoadScene after the old roots are gone. Build sets up audio with layered music, the
 * game manager with its cutscene, the characters with their AI, the hydrant objective, the fun
 * police spawner, the final goal and the game over screen. Body, Marker and Sound are its
 * factories. PlayAttach is called after a possession to finish the mask's attach animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

// The TownLevel scene, built in code with the game's own components as Unity's scene file would hold them.
// Scenes and art are not part of the project: sprites and clips are blank placeholders.
public static class TownLevel
{
    // The project's mixer asset: one for every load of the scene.
    public static readonly AudioMixer MasterMixer = new AudioMixer();

    public static void Load()
    {
        // The order matters: LoadScene looks the name up in this table and builds nothing if it is
        // missing.
        SceneManager.scenes[Globals.GAMEPLAY_SCENE_NAME] = Build;
        SceneManager.LoadScene(Globals.GAMEPLAY_SCENE_NAME);
    }

    private static void Build()
    {
        // The audio object outlives scenes: AudioManager destroys the copy that a later load brings.
        GameObject audio = new GameObject("Audio");
        AudioSource sfx = audio.AddComponent<AudioSource>();
        AudioSource bgm = audio.AddComponent<AudioSource>(new { clip = new AudioClip { name = "MainMenuTheme" } });
        audio.AddComponent<AudioManager>(new { sfx2DAudioSource = sfx, bgmAudioSource = bgm });
        Dictionary<string, object> music = new Dictionary<string, object> { ["masterMixer"] = MasterMixer };
        // Each music layer gets count parallel entries. For melody, with count 2, the keys
        // melodySources, melodyClips and melodyGroups each get two items, named melody[0] and
        // melody[1]; funPolice gets six of each.
        foreach ((string layer, int count) in new[] { ("base", 1), ("melody", 2), ("harmony1", 1), ("harmony2", 1), ("harmony3", 1), ("funPolice", 6) })
        {
            List<AudioSource> sources = new List<AudioSource>();
            List<AudioClip> clips = new List<AudioClip>();
            List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
            for (int i = 0; i < count; i++)
            {
                sources.Add(audio.AddComponent<AudioSource>());
                clips.Add(new AudioClip { name = $"{layer}[{i}]" });
                groups.Add(new AudioMixerGroup { name = $"{layer}[{i}]" });
            }
            music[layer + "Sources"] = sources;
            music[layer + "Clips"] = clips;
            music[layer + "Groups"] = groups;
        }
        // The dictionary holds one entry per field name, like the anonymous objects elsewhere, and
        // gives BGMManager its mixer and layer lists in one call.
        audio.AddComponent<BGMManager>(music);

        GameObject cutscene = new GameObject("Cutscene");
        // The 2.0 second duration is how long the cutscene runs once played. Its stopped event
        // fires on the first frame whose accumulated time reaches it.
        PlayableDirector director = cutscene.AddComponent<PlayableDirector>(new { duration = 2.0 });
        CharacterBody mask = Body<CharacterBody>(new GameObject("Mask"), Vector3.zero, "Mask", new { isMask = true });
        new GameObject("GameManager").AddComponent<GameManager>(new
        {
            playerController = new GameObject("Player").AddComponent<PlayerController>(),
            maskCharacterBody = mask,
            cutsceneManager = cutscene.AddComponent<CutsceneManager>(new { pd = director }),
        });

        GameObject personA = new GameObject("Person A");
        GameObject personB = new GameObject("Person B");
        Body<CB_Person>(personA, new Vector3(-6f, 0f, 4f), "Character", new { animator = personA.AddComponent<Animator>() });
        Body<CB_Person>(personB, new Vector3(-12f, 0f, 4f), "Character", new { animator = personB.AddComponent<Animator>() });
        personA.AddComponent<AIC_Person>();
        personB.AddComponent<AIC_Person>();
        // The Dog tag is set before Body runs, and it is what the hydrant's objective matches.
        Body<CB_Dog>(new GameObject("Dog") { tag = "Dog" }, new Vector3(3f, 0f, 0f), "Character").gameObject.AddComponent<AIC_Dog>();
        Body<CB_Pigeon>(new GameObject("Pigeon"), new Vector3(5f, 0f, 6f), "Character", new
        {
            poopPrefab = GameObject.CreatePrefab("Poop"),
            cawSound = Sound("Caw"),
        }).gameObject.AddComponent<AIC_Pigeon>();
        GameObject car = Body<CB_Car>(new GameObject("Car"), new Vector3(-10f, 0f, -10f), "Character").gameObject;
        // The car's start marker sits on the car itself, and its destination lies 8 units further
        // along z.
        car.AddComponent<AIC_Car>(new { start = Marker("CarStart", car.transform.position), destination = Marker("CarDestination", new Vector3(-10f, 0f, -2f)) });
        CB_Drone drone = Body<CB_Drone>(new GameObject("Drone"), new Vector3(-5f, 0f, 8f), "Character");
        drone.GetComponent<Rigidbody>().useGravity = false;
        drone.gameObject.AddComponent<AIC_Drone>();

        GameObject hydrant = new GameObject("Hydrant");
        hydrant.transform.position = new Vector3(15f, 0f, -10f);
        // The hydrant has no Rigidbody, but Physics.Step still tests this sphere against every
        // other one. With the dog's default radius of 0.5, the trigger enters once their centres
        // are less than 1.5 apart.
        hydrant.AddComponent<SphereCollider>(new { radius = 1f, isTrigger = true });
        hydrant.AddComponent<Objective_TagTrigger>(new { objectiveType = ObjectiveType.DogHydrant, targetTag = "Dog" });

        GameObject funPolice = GameObject.CreatePrefab("FunPolice");
        // The prefab object gets a full body and AI itself. The spawner receives it with a single
        // spawn point at (0, 0, 60).
        Body<CharacterBody>(funPolice, Vector3.zero, "FunPolice").gameObject.AddComponent<AIC_FunPolice>();
        new GameObject("FunPoliceSpawner").AddComponent<FunPoliceSpawner>(new
        {
            funPolicePrefab = funPolice,
            spawnLocations = new[] { Marker("PoliceStation", new Vector3(0f, 0f, 60f)) },
        });

        Body<CB_FinalGoal>(new GameObject("FinalGoal"), new Vector3(0f, 0f, -8f), "Default");

        GameObject gameOver = new GameObject("GameOver");
        // The layout is read from GameOver.uxml beside the program the first time
        // rootVisualElement is asked for.
        gameOver.AddComponent<UIDocument>(new { uxml = "GameOver.uxml" });
        gameOver.AddComponent<GameOver>(new { winBackground = new Sprite(), loseBackground = new Sprite(), buttonSound = Sound("Click") });
    }

    // The host plays the attach animation that Possess triggered: it ends with its FinishedAttach event.
    public static void PlayAttach(CharacterBody body)
    {
        // Every object made by Body has a MaskAttachVisual child, so the lookup finds one for any
        // body built here.
        MaskAttachVisual visual = body.GetComponentInChildren<MaskAttachVisual>();
        Host.Run(0.5f);
        // Remove both tests for the trigger and consumes one occurrence of it. FinishedAttach is
        // sent only when an Attach trigger is pending.
        if (visual.GetComponent<Animator>().triggers.Remove("Attach"))
        {
            visual.gameObject.SendMessage("FinishedAttach");
        }
    }

    // A character: body, sphere and the mask's attach visual (its mesh hidden until the mask jumps on).
    private static T Body<T>(GameObject gameObject, Vector3 position, string layer, object fields = null) where T : CharacterBody, new()
    {
        gameObject.transform.position = position;
        // NameToLayer appends unknown names, so Mask, Character and FunPolice get indexes in order
        // of first use, while Default stays 0.
        gameObject.layer = LayerMask.NameToLayer(layer);
        gameObject.AddComponent<Rigidbody>();
        gameObject.AddComponent<SphereCollider>();
        T body = gameObject.AddComponent<T>(fields);

        GameObject visual = new GameObject("MaskVisual");
        visual.transform.SetParent(gameObject.transform);
        GameObject maskMesh = new GameObject("MaskMesh");
        maskMesh.transform.SetParent(visual.transform);
        maskMesh.SetActive(false);
        visual.AddComponent<MaskAttachVisual>(new { animator = visual.AddComponent<Animator>(), maskMesh });
        return body;
    }

    private static Transform Marker(string name, Vector3 position)
    {
        GameObject marker = new GameObject(name);
        marker.transform.position = position;
        return marker.transform;
    }

    /// <summary>
    /// Gives a container holding a single clip of weight 1, with the container named like the clip.
    /// </summary>
    private static RandomAudioContainer Sound(string name)
    {
        List<AudioClipWeight> clips = new List<AudioClipWeight> { new AudioClipWeight { clip = new AudioClip { name = name }, weight = 1f } };
        RandomAudioContainer sound = ScriptableObject.CreateInstance<RandomAudioContainer>(new { audioClips = clips });
        sound.name = name;
        return sound;
    }
}
