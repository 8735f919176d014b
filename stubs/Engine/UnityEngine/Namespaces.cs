// Stand-in for the Unity engine: namespaces that src/ names in `using` lines.
namespace UnityEngine { }
