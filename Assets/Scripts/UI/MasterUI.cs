using UnityEngine;
using UnityEngine.UIElements;

public class MasterUI : MonoBehaviour
{
    [SerializeField]
    private RandomAudioContainer buttonSound;

    protected void RegisterButtonSFX(Button button)
    {
        button.RegisterCallback<ClickEvent>(PlayButtonSFX);
    }

    protected void UnregisterButtonSFX(Button button)
    {
        button.UnregisterCallback<ClickEvent>(PlayButtonSFX);
    }

    private void PlayButtonSFX(ClickEvent evt)
    {
        AudioManager.Instance.PlaySFX2D(buttonSound.GetRandomClip(), buttonSound.RandomVolume, buttonSound.RandomPitch);
    }
}
