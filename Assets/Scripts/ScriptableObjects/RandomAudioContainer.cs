using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "CUSTOM/Audio/Random Audio Container")]
public class RandomAudioContainer : ScriptableObject
{
    [SerializeField] List<AudioClipWeight> audioClips = new List<AudioClipWeight>();
    [SerializeField] private Vector2 pitchRange = new Vector2(0.9f, 1.1f);
    [SerializeField] private Vector2 volumeRange = new Vector2(0.9f, 1.1f);
    [SerializeField] private Transform target;
    private GameObject outputContainer;
    
    public Vector2 PitchRange => pitchRange;
    public Vector2 VolumeRange => volumeRange;
    public bool HasAudioClips => audioClips.Count > 0;
    public float RandomPitch => Random.Range(pitchRange.x, pitchRange.y);
    public float RandomVolume => Random.Range(volumeRange.x, volumeRange.y);

    /// <summary>
    /// Gives back a random clip from the current list.
    /// </summary>
    /// <returns>AudioClip from the list, else null.</returns>
    public AudioClip GetRandomClip()
    {
        float totalWeight = 0.0f;
        
        for (int i = 0; i < audioClips.Count; i++)
        {
            AudioClipWeight clipWeight = audioClips[i];
            if (clipWeight.clip != null && clipWeight.weight > 0.0f)
                totalWeight += clipWeight.weight;
        }
        
        if (totalWeight <= 0.0f)
            return null;

        float roll = Random.value * totalWeight;
        float cumulativeWeight = 0.0f;
        
        for (int i = 0; i < audioClips.Count; i++)
        {
            AudioClipWeight clipWeight = audioClips[i];
            
            if (clipWeight.clip == null || clipWeight.weight <= 0.0f)
                continue;

            cumulativeWeight += clipWeight.weight;

            if (roll <= cumulativeWeight)
                return clipWeight.clip;
        }

        return null;
    }

    /// <summary>
    /// Makes an object that plays a random clip of the list, with a random volume and pitch.
    /// </summary>
    public void GenerateOutputContainer()
    {
        outputContainer = new GameObject(name + " Output");
        AudioSource source = outputContainer.AddComponent<AudioSource>();
        source.clip = GetRandomClip();
        source.volume = RandomVolume;
        source.pitch = RandomPitch;
        source.Play();
    }

    /// <summary>
    /// Puts the output container (made first if there is none) under the target.
    /// </summary>
    public void AttachToTarget()
    {
        if (outputContainer == null)
            GenerateOutputContainer();

        outputContainer.transform.SetParent(target);
    }
}
