// Stand-in for A* Pathfinding's local avoidance controllers (Pathfinding.RVO.RVOController, RVO2DController,
// IAgent, ObstacleVertex). There is no RVO simulation: Move sets the wanted velocity (clamped to maxSpeed) and
// Update moves the transform straight along it; the agent never reports neighbouring obstacles.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding.RVO
{
    public class ObstacleVertex
    {
    }

    public interface IAgent
    {
        List<ObstacleVertex> NeighbourObstacles { get; }
    }

    internal sealed class StraightAgent : IAgent
    {
        private readonly List<ObstacleVertex> obstacles = new List<ObstacleVertex>();

        public StraightAgent(RVOController controller)
        {
        }

        public List<ObstacleVertex> NeighbourObstacles { get { return obstacles; } }
    }

    public class RVOController : MonoBehaviour
    {
        public float radius = 5;
        public float height = 1;
        public float maxSpeed = 10;
        public float neighbourDist = 10;
        public bool locked;
        public bool enableRotation = true;
        public float rotationSpeed = 30;
        public bool debug;

        private IAgent agent;
        private Vector3 desiredVelocity;

        public IAgent rvoAgent
        {
            get { return agent ?? (agent = new StraightAgent(this)); }
            private set { agent = value; }
        }

        // The velocity the unit moves with this frame (zero while disabled or locked).
        public Vector3 velocity
        {
            get { return enabled && !locked ? desiredVelocity : Vector3.zero; }
        }

        public void Move(Vector3 vel)
        {
            desiredVelocity = Vector3.ClampMagnitude(vel, maxSpeed);
        }

        public void Teleport(Vector3 pos)
        {
            transform.position = pos;
        }

        protected virtual void Update()
        {
            Vector3 v = velocity;
            if (v == Vector3.zero) return;
            transform.position += v * Time.deltaTime;
            if (enableRotation)
            {
                float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg - 90f;
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, angle), rotationSpeed * Time.deltaTime);
            }
        }
    }

    // The 2D (XY plane) variant the game adds to its units.
    public class RVO2DController : RVOController
    {
    }
}
