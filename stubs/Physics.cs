// Stand-in for Unity's physics and navigation: sphere colliders, a ray cast against them,
// rigidbodies with no simulation, and a NavMeshAgent that moves in a straight line.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public float radius = 0.25f;

        internal Vector3 worldCenter
        {
            get { return transform.position + transform.rotation * center; }
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public RigidbodyConstraints constraints;
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        // The nearest enabled, non-trigger collider of an active object that the ray enters
        // within maxDistance; a ray that starts inside a collider does not hit it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction * (1f / direction.magnitude);
            float best = maxDistance;
            foreach (Collider c in EngineHost.colliders)
            {
                // Trigger colliders are always skipped here, while Unity's raycasts hit triggers
                // by default unless queriesHitTriggers is turned off.
                if (c.destroyed || !c.enabled || c.isTrigger || c.gameObject.isPrefab || !c.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 oc = origin - c.worldCenter;
                float b = Vector3.Dot(oc, d);
                float outside = oc.sqrMagnitude - c.radius * c.radius;
                float disc = b * b - outside;
                if (outside <= 0f || disc < 0f)
                {
                    continue;
                }
                float t = -b - (float)Math.Sqrt(disc);
                if (t >= 0f && t <= best)
                {
                    best = t;
                    hitInfo.transform = c.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        private Vector3 destination;
        private bool moving;

        public bool pathPending
        {
            // Always false in this stub, because SetDestination takes effect at once; in Unity,
            // path computation can leave this true for a while.
            get { return false; }
        }

        public bool hasPath
        {
            get { return moving; }
        }

        public float remainingDistance
        {
            get { return moving ? (destination - transform.position).magnitude : 0f; }
        }

        public Vector3 velocity { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            moving = true;
            return true;
        }

        /// <summary>
        /// The agent goes straight to the exact destination at full speed. stoppingDistance is
        /// ignored here, unlike Unity, which stops the agent within that distance along a navmesh
        /// path.
        /// </summary>
        internal void Move(float dt)
        {
            if (!moving || dt <= 0f)
            {
                return;
            }
            Vector3 way = destination - transform.position;
            float distance = way.magnitude;
            if (distance <= speed * dt)
            {
                transform.position = destination;
                moving = false;
                velocity = Vector3.zero;
            }
            else
            {
                velocity = way * (speed / distance);
                transform.position += velocity * dt;
            }
        }
    }
}
