using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "CUSTOM/Audio/Random Audio Container")]
public class RandomAudioContainer : ScriptableObject
{
    [SerializeField] List<AudioClipWeight> audioClips = new List<AudioClipWeight>();
    [SerializeField] private Vector2 pitchRange = new Vector2(0.9f, 1.1f);
    [SerializeField] private Vector2 volumeRange = new Vector2(0.9f, 1.1f);
    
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
}
