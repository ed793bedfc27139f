// Stands in for UnityEngine.AI.NavMeshAgent: no navmesh, the agent walks straight to its destination at its speed.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;

        private Vector3 m_velocity;
        private Vector3 m_destination;
        private bool m_hasDestination;

        public Vector3 velocity
        {
            get { return m_velocity; }
        }

        public bool SetDestination(Vector3 target)
        {
            m_destination = target;
            m_hasDestination = true;
            return true;
        }

        void Update()
        {
            if (!m_hasDestination)
            {
                return;
            }

            Vector3 toTarget = m_destination - transform.position;
            float distance = toTarget.magnitude;
            float step = speed * Time.deltaTime;
            if (distance <= step)
            {
                // Arrived: stop there, as an agent with no stopping distance does.
                transform.position = m_destination;
                m_velocity = Vector3.zero;
                m_hasDestination = false;
                return;
            }

            Vector3 direction = toTarget.normalized;
            transform.position = transform.position + direction * step;
            // An agent turns to face where it goes.
            transform.rotation = Quaternion.LookRotation(direction);
            m_velocity = direction * speed;
        }

        void OnDisable()
        {
            // A disabled agent leaves the navmesh: it stands still and forgets its path.
            m_velocity = Vector3.zero;
            m_hasDestination = false;
        }
    }
}
