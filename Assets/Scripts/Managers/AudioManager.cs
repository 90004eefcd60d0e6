/*
 * Keeps one persistent audio object across scenes. It plays 2D effects through one shared
 * AudioSource and positional one-shots through temporary sources. It pauses all listener audio
 * when the game pauses. It fades a music track in on the main menu and out in other scenes.
 * LevelBGM runs once in Start for the first scene and again on each sceneLoaded event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance => _instance;
    private static AudioManager _instance;
    
    [SerializeField] AudioSource sfx2DAudioSource;
    [SerializeField] AudioSource bgmAudioSource;

    private void Awake()
    {
		// The first instance is kept and survives scene loads; any later copy destroys its own
		// GameObject.
		if (_instance == null)
		{
			_instance = this;
            DontDestroyOnLoad(gameObject);
        }
		else
		{
			Destroy(gameObject);
		}

        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        LevelBGM(scene.name);
    }
    private void Start()
    {
        LevelBGM(SceneManager.GetActiveScene().name);

        // GameState.Instance must exist by the time Start runs.
        GameState.Instance.OnGamePaused.AddListener(() => PauseAudio(true));
        GameState.Instance.OnGameResumed.AddListener(() => PauseAudio(false));
    }

    public void PauseAudio(bool pause)
    {
        // Pausing the listener stops every source except those with ignoreListenerPause, which
        // BGMManager sets on its music sources.
        AudioListener.pause = pause;
    }

    // SFX
    public void PlaySFX2D(AudioClip clip)
    {
        if (sfx2DAudioSource == null) return;

        // Volume and pitch are reset to 1 because the three-argument overload may have changed
        // them on the shared source.
        sfx2DAudioSource.volume = 1f;
        sfx2DAudioSource.pitch = 1f;

        sfx2DAudioSource.clip = clip;

        // Stop before Play makes the clip restart from the beginning and cuts off whatever this
        // source was playing.
        sfx2DAudioSource.Stop();
        sfx2DAudioSource.Play();
    }
    public void PlaySFX2D(AudioClip clip, float volume, float pitch)
    {
        if (sfx2DAudioSource == null) return;

        sfx2DAudioSource.volume = volume;
        sfx2DAudioSource.pitch = pitch;
        
        sfx2DAudioSource.clip = clip;

        sfx2DAudioSource.Stop();
        sfx2DAudioSource.Play();
    }

    public void PlayOneshot(AudioClip clip)
    {
        // PlayOneShot layers the clip over the current sound, using the source's current volume
        // and pitch.
        sfx2DAudioSource.PlayOneShot(clip);
    }
    public void PlayOneshotAtPosition(AudioClip clip, Vector3 position, float volume)
    {
        AudioSource.PlayClipAtPoint(clip, position, volume);
    }

    // Background Music

    private void LevelBGM(string sceneName)
    {
        // The main menu fades the track in (fadeOut is false); every other scene fades it out.
        if (sceneName == Globals.MAIN_MENU_SCENE_NAME)
        {
            StartCoroutine(FadeMMTrack(false));
        }
        else
        {
            StartCoroutine(FadeMMTrack(true));
        }
    }
    /// <summary>
    /// The fade is linear. With blendTime 1.2, after 0.6 seconds alpha is 0.5, so volume is 0.5 in
    /// either direction.
    /// </summary>
    private System.Collections.IEnumerator FadeMMTrack(bool fadeOut, float blendTime = 1.2f)
    {
        if (!bgmAudioSource.isPlaying)
        {
            bgmAudioSource.Play();
        }

        float count = 0f;
        while (count < blendTime)
        {
            count += Time.deltaTime;
            float alpha = count / blendTime;
            bgmAudioSource.volume = fadeOut ? 1f - alpha : alpha;
            yield return null;
        }
    }
}
