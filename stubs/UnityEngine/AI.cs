// Stand-in for the Unity engine, not the engine: a nav-mesh agent that walks straight, on the ground plane y = 0.
namespace UnityEngine.AI
{
    public struct NavMeshHit { public Vector3 position; }

    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // Only the height is tested and areaMask is ignored. Unity instead finds the nearest
            // point on the baked nav mesh within maxDistance.
            bool near = System.Math.Abs(sourcePosition.y) <= maxDistance;
            hit = new NavMeshHit { position = near ? new Vector3(sourcePosition.x, 0, sourcePosition.z) : Vector3.zero };
            return near;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 velocity;
        public bool isStopped;
        public Vector3 destination { get; private set; }
        bool hasDestination;

        public bool Warp(Vector3 newPosition) { transform.position = newPosition; hasDestination = false; return true; }
        public bool SetDestination(Vector3 target) { destination = target; hasDestination = true; return true; }

        void Update()
        {
            if (isStopped || !hasDestination) return;
            Vector3 offset = destination - transform.position;
            float step = speed * Time.deltaTime;
            velocity = offset.normalized * speed;
            if (offset.magnitude <= step) { transform.position = destination; velocity = Vector3.zero; hasDestination = false; }
            else transform.position += velocity * Time.deltaTime;
        }
    }
}
