// Plain stand-in for Unity's NavMeshAgent: walks straight to its destination on the ground plane.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public float baseOffset;
        public bool pathPending;
        private Vector3 _destination;
        private bool aDestination;

        public Vector3 destination { get { return _destination; } set { SetDestination(value); } }

        public float remainingDistance { get { return aDestination ? Plat(_destination - transform.position).magnitude : 0f; } }

        public bool SetDestination(Vector3 cible)
        {
            _destination = cible;
            aDestination = true;
            return true;
        }

        private static Vector3 Plat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        internal void Avancer(float dt)
        {
            if (!enabled || !aDestination) return;
            Vector3 d = Plat(_destination - transform.position);
            float reste = d.magnitude - stoppingDistance;
            if (reste <= 0f) return;
            // Moves in a straight line on the ground plane, with no path around obstacles, unlike
            // Unity's agent.
            transform.position += d.normalized * System.Math.Min(speed * dt, d.magnitude);
            transform.rotation = Quaternion.LookRotation(d, Vector3.up);
        }
    }
}
