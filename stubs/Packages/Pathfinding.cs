// Stand-in for the A* Pathfinding Project: AIPath moves straight toward its AIDestinationSetter's target.
using UnityEngine;

namespace Pathfinding
{
    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
    }

    public class AIPath : MonoBehaviour
    {
        public float maxSpeed = 1;

        // No graph and no obstacles: each frame a straight step of maxSpeed units a second, stopping on the target.
        void Update()
        {
            var setter = GetComponent<AIDestinationSetter>();
            if (setter == null || setter.target == null) return;
            Vector3 to = setter.target.position - transform.position;
            float step = maxSpeed * Time.deltaTime;
            transform.position = to.magnitude <= step ? setter.target.position : transform.position + to.normalized * step;
        }
    }
}
