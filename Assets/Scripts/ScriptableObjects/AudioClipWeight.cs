using UnityEngine;

[System.Serializable]
public class AudioClipWeight
{
    public AudioClip clip;
    public float weight;
}
