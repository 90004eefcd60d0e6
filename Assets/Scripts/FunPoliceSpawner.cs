/*
 * Spawns one prefab at Start, and another each time GameState reports a completed objective,
 * placing each at a randomly picked spawn location.
 */
using UnityEngine;

public class FunPoliceSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject funPolicePrefab;
    [SerializeField]
    private Transform[] spawnLocations;
    private Transform spawnLocation;

    private void Start()
    {
        GameState.Instance.OnObjectiveCompleted.AddListener(ObjectiveCompleted);
        SpawnFunPolice();
    }

    private void ObjectiveCompleted(ObjectiveType ot)
    {
        Debug.Log("Objective completed, spawning new fun police.");
        SpawnFunPolice();
    }

    private void SpawnFunPolice()
    {
        // The integer Random.Range excludes its upper bound, so with three locations the index is
        // 0, 1 or 2.
        int index = Random.Range(0, spawnLocations.Length);
        spawnLocation = spawnLocations[index];
        // An empty slot in the array falls back to the spawner's own position.
        Vector3 spawnPosition = spawnLocation != null ? spawnLocation.position : transform.position;
        Instantiate(funPolicePrefab, spawnPosition, Quaternion.identity);
        Debug.Log($"Spawned Fun Police at {spawnPosition}");
    }
}
