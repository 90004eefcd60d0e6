using UnityEngine;

/// <summary>
/// BGMManager.OnPossess maps this type to harmony index 1. Each caw needs cawSound and
/// AudioManager.Instance set.
/// </summary>
public class CB_Pigeon : CharacterBody
{
    [SerializeField]
    private float flapForce = 4f;
    [SerializeField]
    private GameObject poopPrefab;
    [SerializeField]
    private RandomAudioContainer cawSound;

    // Flap
    public override void GenericAction1()
    {
        // An impulse adds to the current velocity, so repeated flaps stack upward speed.
        rb.AddForce(Vector3.up * flapForce, ForceMode.Impulse);
    }

    // Poop
    public override void GenericAction2()
    {
        // Spawned half a unit below the pivot.
        Instantiate(poopPrefab, transform.position + Vector3.down * 0.5f, Quaternion.identity);
    }

    // Caw
    public override void GenericAction3()
    {
        AudioManager.Instance.PlayOneshotAtPosition(cawSound.GetRandomClip(), transform.position, cawSound.RandomVolume);
    }
}
