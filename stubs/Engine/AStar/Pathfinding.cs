// Stand-in for the A* Pathfinding Project types src/ names only in delegate signatures (Pathfinding.Path,
// GraphNode, NavGraph, Progress; global AstarPath) and the JsonFx namespace it imports. No path search exists here.
using UnityEngine;

namespace Pathfinding
{
    public abstract class Path
    {
    }

    public abstract class GraphNode
    {
    }

    public abstract class NavGraph
    {
    }

    public struct Progress
    {
        public readonly float progress;
        public readonly string description;

        public Progress(float progress, string description)
        {
            this.progress = progress;
            this.description = description;
        }
    }
}

namespace Pathfinding.Serialization.JsonFx
{
    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field)]
    public class JsonMemberAttribute : System.Attribute
    {
    }
}

public class AstarPath : MonoBehaviour
{
}
