// Stand-in for the engine's navigation agent and off-mesh links (UnityEngine): the agent moves
// straight toward its destination; off-mesh links are placed by the host.
using System.Linq;

namespace UnityEngine {
    public struct OffMeshLinkData {
        public Vector3 endPos;
    }

    /// <summary>A link the host places between two meshes (e.g. the ground and a vehicle).</summary>
    public class OffMeshLink : Component {
        public Transform startTransform;
        public Transform endTransform;
    }

    public class NavMeshAgent : Behaviour {
        public float speed = 3.5f;
        public float acceleration = 8f;
        public float baseOffset;
        public Vector3 velocity;
        public Vector3 destination;
        bool stopped;
        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;
        public bool isOnOffMeshLink { get; private set; }
        public OffMeshLinkData currentOffMeshLinkData { get; private set; }
        public void Resume() { stopped = false; }
        public void Stop() { stopped = true; }
        public void ResetPath() { destination = transform.position; }
        public void CompleteOffMeshLink() { isOnOffMeshLink = false; }
        void OnEnable() { isOnOffMeshLink = false; }

        /// <summary>Walks at its speed; a link whose end is nearer the destination than the agent is
        /// lies on the way, so the agent walks to its start and reports it there until completed.</summary>
        internal override void Simulate() {
            if (isOnOffMeshLink) return;
            var link = Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<OffMeshLink>())
                .FirstOrDefault(l => Vector3.Distance(l.endTransform.position, destination) < Vector3.Distance(transform.position, destination));
            var goal = link ? link.startTransform.position : destination;
            if (!stopped) transform.position = Vector3.MoveTowards(transform.position, goal, speed * Time.deltaTime);
            if (link && transform.position == goal) {
                isOnOffMeshLink = true;
                currentOffMeshLinkData = new OffMeshLinkData { endPos = link.endTransform.position };
            }
        }
    }
}
