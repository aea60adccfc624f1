// Stand-in for the engine's navigation agent (UnityEngine): moves straight toward its
// destination; off-mesh links are placed by the host.
namespace UnityEngine {
    public struct OffMeshLinkData {
        public Vector3 startPos;
        public Vector3 endPos;
    }

    public class NavMeshAgent : Behaviour {
        public float speed = 3.5f;
        public float acceleration = 8f;
        public float baseOffset;
        public Vector3 velocity;
        public Vector3 destination;
        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;
        public bool isOnOffMeshLink { get; private set; }
        public OffMeshLinkData currentOffMeshLinkData { get; private set; }
        public void Resume() { }
        public void Stop() { }
        public void ResetPath() { }
        public void CompleteOffMeshLink() { isOnOffMeshLink = false; }
    }
}
