// Plain stand-in for Unity's engine, not Unity: sound, sprites, animation and the mixer. There is no sound
// device here: a source only keeps what it was told to play.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool ignoreListenerPause;
        public int timeSamples;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        // A new object at the position plays the clip (kept: the stand-in's clips have no length).
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            GameObject oneShot = new GameObject("One shot audio");
            oneShot.transform.position = position;
            oneShot.AddComponent<AudioSource>(new { clip, volume }).Play();
        }
    }

    public class Animator : Component
    {
        public List<string> triggers { get; } = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }
    }
}
