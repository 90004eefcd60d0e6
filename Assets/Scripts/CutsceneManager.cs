/*
 * Starts the director's timeline and tells the game manager when playback stops.
 */
using UnityEngine;
using UnityEngine.Playables;

public class CutsceneManager : MonoBehaviour
{
    public PlayableDirector pd;

    public void PlayOpeningCutscene()
    {
        pd.stopped += CutsceneEnded;
        pd.Play();
    }

    private void CutsceneEnded(PlayableDirector director)
    {
        // Unsubscribing here keeps a repeat call from stacking handlers and ending twice.
        pd.stopped -= CutsceneEnded;
        GameManager.Instance.EndCutscene();
    }
}
