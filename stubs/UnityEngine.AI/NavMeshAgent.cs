// Stand-in for Unity's UnityEngine.AI.NavMeshAgent (straight-line moves, no nav mesh), not the real engine.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        [SerializeField] private float m_Speed = 3.5f;
        [SerializeField] private bool m_UpdateRotation = true;
        [SerializeField] private bool m_UpdateUpAxis = true;

        public float speed { get => m_Speed; set => m_Speed = value; }
        public bool updateRotation { get => m_UpdateRotation; set => m_UpdateRotation = value; }
        public bool updateUpAxis { get => m_UpdateUpAxis; set => m_UpdateUpAxis = value; }
        private bool hasPath;

        public Vector3 destination { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        // Each frame: a straight step toward the destination at speed (scaled time).
        // With updateUpAxis off (2D) the agent stays in its own z plane.
        private void Update()
        {
            if (!hasPath) return;
            Vector3 pos = transform.position;
            Vector3 target = updateUpAxis ? destination : new Vector3(destination.x, destination.y, pos.z);
            pos = Vector3.MoveTowards(pos, target, speed * Time.deltaTime);
            transform.position = pos;
            if (pos == target) hasPath = false;
        }
    }
}
