using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays layered adaptive music in sync. There are six layers: base, melody, three harmonies and
/// funPolice. All sources start together, and the mix is shaped by fading mixer parameters named
/// after each AudioMixerGroup. The possessed character's type picks one audible harmony, and one
/// random melody group is heard at a time. Completed objectives unmute further funPolice groups. A
/// main-menu load fades everything out and stops the sources; any other scene snaps the gains back
/// and restarts every track.
/// </summary>
public class BGMManager : MonoBehaviour
{
    [SerializeField] AudioMixer masterMixer;
    /// <summary>
    /// Gains are in decibels: -80 is treated as muted and 0 as full level.
    /// </summary>
    float mutedGain = -80f;
    float normalGain = 0f;

    [Header("Sources")]
    [SerializeField] List<AudioSource> baseSources;
    [SerializeField] List<AudioSource> melodySources;
    [SerializeField] List<AudioSource> harmony1Sources;
    [SerializeField] List<AudioSource> harmony2Sources;
    [SerializeField] List<AudioSource> harmony3Sources;
    [SerializeField] List<AudioSource> funPoliceSources;
    List<AudioSource> allSources;

    [Header("Clips")]
    [SerializeField] List<AudioClip> baseClips;
    [SerializeField] List<AudioClip> melodyClips;
    [SerializeField] List<AudioClip> harmony1Clips;
    [SerializeField] List<AudioClip> harmony2Clips;
    [SerializeField] List<AudioClip> harmony3Clips;
    [SerializeField] List<AudioClip> funPoliceClips;
    List<AudioClip> allClips;

    [Header("Groups")]
    [SerializeField] List<AudioMixerGroup> baseGroups;
    [SerializeField] List<AudioMixerGroup> melodyGroups;
    [SerializeField] List<AudioMixerGroup> harmony1Groups;
    [SerializeField] List<AudioMixerGroup> harmony2Groups;
    [SerializeField] List<AudioMixerGroup> harmony3Groups;
    [SerializeField] List<AudioMixerGroup> funPoliceGroups;
    List<AudioMixerGroup> allGroups;

    private void Awake()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;

        // The lists are joined in the same layer order. PlaySourceTracks pairs allSources with
        // allClips by position, so each source list must match its clip list in count and order.
        allSources = new List<AudioSource>();
        allSources.AddRange(baseSources);
        allSources.AddRange(melodySources);
        allSources.AddRange(harmony1Sources);
        allSources.AddRange(harmony2Sources);
        allSources.AddRange(harmony3Sources);
        allSources.AddRange(funPoliceSources);

        allClips = new List<AudioClip>();
        allClips.AddRange(baseClips);
        allClips.AddRange(melodyClips);
        allClips.AddRange(harmony1Clips);
        allClips.AddRange(harmony2Clips);
        allClips.AddRange(harmony3Clips);
        allClips.AddRange(funPoliceClips);

        allGroups = new List<AudioMixerGroup>();
        allGroups.AddRange(baseGroups);
        allGroups.AddRange(melodyGroups);
        allGroups.AddRange(harmony1Groups);
        allGroups.AddRange(harmony2Groups);
        allGroups.AddRange(harmony3Groups);
        allGroups.AddRange(funPoliceGroups);

        foreach(AudioSource source in allSources)
        {
            // Music sources ignore listener pause, so AudioManager's pause does not halt the
            // music.
            source.ignoreListenerPause = true;
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        LevelBGM(scene.name);
    }
    
    private void Start()
    {
        LevelBGM(SceneManager.GetActiveScene().name);
        GameState.Instance.OnObjectiveCompleted.AddListener(ObjectiveCompleted);
        GameState.Instance.OnGameInitializing.AddListener(OnGameStart);
    }
    void OnGameStart()
    {
        PlayerController player = GameManager.Instance.playerController;
        if (player != null)
        {
            // Removing the listeners before adding them keeps repeated game initialisations from
            // registering the handlers twice.
            player.OnPossessedCharacter?.RemoveListener(OnPossess);
            player.OnUnpossessedCharacter?.RemoveListener(OnUnpossess);

            GameManager.Instance.playerController.OnPossessedCharacter.AddListener(OnPossess);
            GameManager.Instance.playerController.OnUnpossessedCharacter.AddListener(OnUnpossess);
        }
    }
    void ObjectiveCompleted(ObjectiveType type)
    {
        // The value is one more than the completed count GameState reports, clamped to 0..5, and
        // is used as the funPolice group index. With 0 completed, group 1 fades in beside group 0.
        // Reaching index 5 needs at least six groups.
        int playersObjective = Mathf.Clamp(GameState.Instance.NumCompletedObjectives + 1, 0, 5);

        SetGroupGain(funPoliceGroups, normalGain, playersObjective);
    }
    void OnPossess(CharacterBody cb)
    {
        // Maps the body's concrete type to a harmony index: 0 selects harmony1, 1 selects
        // harmony2, 2 selects harmony3. A body type missing from this table makes the lookup
        // throw.
        Dictionary<System.Type, int> characterIndex = new Dictionary<System.Type, int>()
        {
            { typeof(CB_Bike), 2 },
            { typeof(CB_Car), 2 },
            { typeof(CB_Dog), 1 },
            { typeof(CB_Drone), 2 },
            { typeof(CB_Person), 1 },
            { typeof(CB_PhysicsObject), 0 },
            { typeof(CB_Pigeon), 1 }
        };

        List<List<AudioMixerGroup>> harmonies = new List<List<AudioMixerGroup>>() { harmony1Groups, harmony2Groups, harmony3Groups };

        int counterIndex = characterIndex[cb.GetType()];

        // Exactly one harmony layer fades in and the other two fade out. Each fade covers the
        // whole list, because no index is passed.
        for (int i = 0; i < harmonies.Count; i++)
        {
            float gain = i == counterIndex ? normalGain : mutedGain;
            SetGroupGain(harmonies[i], gain);
        }

        PlayRandomMelody();
    }
    void OnUnpossess()
    {
        SetGroupGain(harmony1Groups, mutedGain);
        SetGroupGain(harmony3Groups, mutedGain);
        SetGroupGain(harmony2Groups, mutedGain);

        PlayRandomMelody();
    }
    void PlayRandomMelody()
    {
        // The integer Random.Range excludes the upper bound, so the roll is 0..Count-1. With three
        // groups, a roll of 1 fades in group 1 and fades out groups 0 and 2. It can pick the group
        // already playing.
        int melodyIndex = Random.Range(0, melodyGroups.Count);
        for (int i = 0; i < melodyGroups.Count; i++)
        {
            float gain = i == melodyIndex ? normalGain : mutedGain;
            SetGroupGain(melodyGroups, gain, i);
        }
    }

    /// <summary>
    /// The first base source is the timing reference, so baseSources needs at least one entry.
    /// </summary>
    int CurrentTimeSamples => baseSources[0].timeSamples;

    public void PlaySourceTracks(List<AudioSource> sources, List<AudioClip> clips, int index = -1)
    {
        if (sources == null || sources.Count == 0 || clips?.Count == 0)
        {
            return;
        }
        // An index of -1 starts every source with its matching clip; any other index starts only
        // that pair.
        if (index == -1)
        {
            for (int i = 0; i < sources.Count; i++)
            {
                sources[i].clip = clips[i];
                // Each started source jumps to the reference's current sample position so that all
                // layers play in step.
                sources[i].timeSamples = CurrentTimeSamples;
                sources[i].Play();
            }
        }
        else
        {
            sources[index].clip = clips[index];
            sources[index].timeSamples = CurrentTimeSamples;
            sources[index].Play();
        }
    }
    public void StopSourceTracks(List<AudioSource> sources, int index = -1)
    {
        if(sources?.Count == 0)
        {
            return;
        }
        if(index == -1)
        {
            for (int i = 0; i < sources.Count; i++)
            {
                sources[i].Stop();
            }
        }
        else
        {
            sources[index].Stop();
        }
    }

    public void SetGroupGain(List<AudioMixerGroup> groups, float gainTarget = -80f, int index = -1, float blendTime = 1.2f)
    {
        StartCoroutine(LerpGroupGain(groups, gainTarget, index, blendTime));
    }
    /// <summary>
    /// Reads the current value of each group's exposed mixer parameter, then blends linearly toward
    /// gainTarget over blendTime. For example, from -80 to 0 over 1.2 seconds, the value after 0.3
    /// seconds is -60. A negative blendTime writes the target in one step and exits without
    /// yielding.
    /// </summary>
    IEnumerator LerpGroupGain(List<AudioMixerGroup> groups, float gainTarget = -80f, int index = -1, float blendTime = 1.2f)
    {
        if(groups?.Count == 0)
        {
            yield break;
        }

        // startValue (group 0 when index is -1) drives the single-index path; the per-group
        // startValues array drives the all-groups path.
        masterMixer.GetFloat(groups[Mathf.Max(0, index)].name, out float startValue);
        float[] startValues = new float[groups.Count];
        for (int i = 0; i < groups.Count; i++)
        {
            masterMixer.GetFloat(groups[i].name, out startValues[i]);
        }

        float count = 0f;
        // The extra negative-time test lets an instant change enter the loop once; the break below
        // ends it.
        while (count < blendTime || blendTime < 0)
        {
            count += Time.deltaTime;
            // Clamp01 keeps the last frame, where count has passed blendTime, from overshooting
            // the target.
            float currentValue = Mathf.Lerp(startValue, gainTarget, Mathf.Clamp01(count / blendTime));

            if(blendTime < 0)
            {
                currentValue = gainTarget;
            }
            
            if(index == -1)
            {
                for (int i = 0; i < groups.Count; i++)
                {
                    masterMixer.SetFloat(groups[i].name, blendTime < 0 ? gainTarget : Mathf.Lerp(startValues[i], gainTarget, Mathf.Clamp01(count / blendTime)));
                }
            }
            else
            {
                masterMixer.SetFloat(groups[index].name, currentValue);
            }

            if(blendTime < 0)
            {
                break;
            }

            yield return null;
        }
    }

    public void FadeToSilence(float fadeTime = 1.2f)
    {
        StartCoroutine(Silence(fadeTime));
    }
    IEnumerator Silence(float blendTime = 1.2f)
    {
        // Yielding the nested fade waits for it to finish, so sources stop only once every group
        // has reached the muted gain.
        yield return LerpGroupGain(allGroups, mutedGain, -1, blendTime);
        StopSourceTracks(allSources);
    }

    private void LevelBGM(string sceneName)
    {
        if (sceneName == Globals.MAIN_MENU_SCENE_NAME)
        {
            FadeToSilence();

        }
        else
        {
            // Stopping running coroutines cancels pending fades, including a FadeToSilence that
            // would later stop the sources, before the new gains are set.
            StopAllCoroutines();
            SetGroupGain(baseGroups, normalGain, -1);
            PlayRandomMelody();
            
            // A blendTime of -1 snaps all three harmony layers to muted at once.
            SetGroupGain(harmony1Groups, mutedGain, -1, -1);
            SetGroupGain(harmony2Groups, mutedGain, -1, -1);
            SetGroupGain(harmony3Groups, mutedGain, -1, -1);
            
            // The loop starts at 1 so that group 0 is left alone; it fades in just below while the
            // rest are snapped muted.
            for (int i = 1; i < funPoliceGroups.Count; i++)
            {
                SetGroupGain(funPoliceGroups, mutedGain, i, -1);
            }

            SetGroupGain(funPoliceGroups, normalGain, 0);

            // Every source restarts with its paired clip, aligned to the first base source's
            // position.
            PlaySourceTracks(allSources, allClips);
        }
    }
}
