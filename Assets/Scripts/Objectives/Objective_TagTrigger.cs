using UnityEngine;

public class Objective_TagTrigger : Objective
{
    [SerializeField] private string targetTag = "Nothing"; // will trigger objective when an overlapping object has this tag

    /// <summary>
    /// This runs for every collider that enters. Repeat hits are harmless because completion is
    /// ignored after the first.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        Debug.Log($"{gameObject.name} overlapped other object: {other.gameObject.name}");
        if (other.CompareTag(targetTag))
        {
            Debug.Log($"{gameObject.name} overlapped tagged object: {other.gameObject.name}, {other.tag}");
            CompleteObjective();
        }
    }

}
