// Stand-in for the Post-processing Stack v1 component (UnityEngine.PostProcessing.PostProcessingBehaviour):
// state only (enabled), no effects are drawn.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
    }
}
