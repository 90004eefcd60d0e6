// Plain stand-in for Unity's physics, not Unity: spheres, bodies with gravity over a ground at y = 0,
// enter messages when two colliders start to overlap, and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
        public bool useGravity = true;

        // Mass 1: an impulse changes the velocity by the force itself.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            linearVelocity += force;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static List<SphereCollider> Colliders()
        {
            return Object.FindObjectsByType<SphereCollider>(FindObjectsSortMode.None).ToList();
        }

        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody body in Object.FindObjectsByType<Rigidbody>(FindObjectsSortMode.None))
            {
                if (body.useGravity)
                {
                    body.linearVelocity.y -= 9.81f * dt;
                }
                // Overlapping solid bodies are never pushed apart, unlike in Unity's collision
                // response.
                Vector3 position = body.transform.position + body.linearVelocity * dt;
                if (position.y < 0f)
                {
                    position.y = 0f;
                    body.linearVelocity.y = Math.Max(0f, body.linearVelocity.y);
                }
                body.transform.position = position;
            }
            List<SphereCollider> colliders = Colliders();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i];
                    SphereCollider b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                    {
                        touching.Remove((a, b));
                        touching.Remove((b, a));
                    }
                    else if (!touching.Contains((b, a)) && touching.Add((a, b)))
                    {
                        bool trigger = a.isTrigger || b.isTrigger;
                        string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
                        // Messages go out even when neither object has a Rigidbody, and there is
                        // no exit or stay message. Unity needs a Rigidbody on one side and sends
                        // both.
                        a.gameObject.SendMessage(message, trigger ? b : new Collision { collider = b });
                        b.gameObject.SendMessage(message, trigger ? a : new Collision { collider = a });
                    }
                }
            }
        }

        // The nearest solid sphere along the ray; one that holds the origin is not hit, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (SphereCollider sphere in Colliders().Where(c => !c.isTrigger))
            {
                Vector3 toCenter = sphere.transform.position - origin;
                float along = Vector3.Dot(toCenter, direction);
                float offset = Vector3.Dot(toCenter, toCenter) - along * along;
                float radius2 = sphere.radius * sphere.radius;
                float distance = along - MathF.Sqrt(Math.Max(0f, radius2 - offset));
                if (toCenter.magnitude > sphere.radius && along > 0f && offset <= radius2 && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo.collider = sphere;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
