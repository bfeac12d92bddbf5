// Plain stand-in for the Unity engine: navigation on a flat floor at height 0 that covers
// everything. Agents walk straight toward their destination.
using System;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; internal set; }
        public bool hit { get; internal set; }
    }

    public static class NavMesh
    {
        /// <summary>
        /// areaMask is ignored here, and any point within maxDistance of height 0 is found and
        /// dropped to y 0; Unity searches the baked mesh and filters by the mask.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            bool found = Math.Abs(sourcePosition.y) <= maxDistance;
            hit = new NavMeshHit
            {
                hit = found,
                position = found ? new Vector3(sourcePosition.x, 0, sourcePosition.z) : Vector3.one * float.PositiveInfinity
            };
            return found;
        }

        public static int GetAreaFromName(string areaName) { return areaName == "Walkable" ? 0 : areaName == "Not Walkable" ? 1 : -1; }

        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.AllObjects())
                if (go.activeInHierarchy)
                    foreach (NavMeshAgent agent in go.GetComponents<NavMeshAgent>()) agent.Walk(dt);
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public bool isStopped;
        [NonSerialized] bool hasPath;
        [NonSerialized] Vector3 target;

        public bool isOnNavMesh { get { return enabled && gameObject.activeInHierarchy; } }
        public Vector3 destination
        {
            get { return hasPath ? target : transform.position; }
            set { SetDestination(value); }
        }
        public float remainingDistance
        {
            get { return hasPath ? Flat(target - transform.position).magnitude : 0f; }
        }

        public bool SetDestination(Vector3 position)
        {
            if (!isOnNavMesh) throw new InvalidOperationException("SetDestination can only be called on an active agent that has been placed on a NavMesh.");
            target = new Vector3(position.x, 0, position.z);
            hasPath = true;
            return true;
        }
        public void Move(Vector3 offset)
        {
            if (!isOnNavMesh) return;
            transform.position += Flat(offset);
        }
        public bool Warp(Vector3 newPosition)
        {
            transform.position = new Vector3(newPosition.x, 0, newPosition.z);
            hasPath = false;
            return true;
        }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        /// <summary>
        /// Moves straight at full speed and turns at once, ignoring angularSpeed, acceleration and
        /// obstacles; Unity's agents follow a computed path and accelerate.
        /// </summary>
        internal void Walk(float dt)
        {
            if (!hasPath || isStopped || !isOnNavMesh) return;
            Vector3 to = Flat(target - transform.position);
            float distance = to.magnitude;
            if (distance <= Math.Max(stoppingDistance, 1e-4f)) return;
            Vector3 dir = to / distance;
            transform.position += dir * Math.Min(speed * dt, distance);
            transform.rotation = Quaternion.LookRotation(dir);
        }
    }

    public class NavMeshObstacle : Behaviour { }

    /// <summary>The floor is flat and everywhere, so there is nothing to bake.</summary>
    public class NavMeshSurface : Behaviour
    {
        public void BuildNavMesh() { }
    }
}
