// Plain stand-in of Unity's UnityEngine.AI (NavMeshAgent, NavMeshPath) for this project's scripts,
// written from their callers. There is no nav mesh: an agent keeps its destination and every path is
// complete and straight.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathInvalid
    }

    public class NavMeshPath
    {
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination { get; private set; }
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        public bool pathPending
        {
            get { return false; }
        }

        public NavMeshPathStatus pathStatus
        {
            get { return hasPath ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid; }
        }

        public float remainingDistance
        {
            get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }
}
