/*
 * Base for the AI state machines: it caches the required CharacterBody in Awake and adds each
 * frame's time to currentStateTime, which subclasses reset.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterBody))]
public abstract class AIController : MonoBehaviour
{
    protected CharacterBody characterBody;

    protected float currentStateTime = 0f;

    private void Awake()
    {
        characterBody = GetComponent<CharacterBody>();
    }

    protected virtual void Update()
    {
        currentStateTime += Time.deltaTime;
    }
}
