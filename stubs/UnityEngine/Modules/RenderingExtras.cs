// Stand-in for UnityEngine.Rendering.SortingGroup, the post-processing layer (UnityEngine.Rendering.PostProcessing)
// and the 2D pixel-perfect camera (UnityEngine.U2D; engine not available here). Nothing is drawn; the values are kept.
namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingLayerID { get; set; }

        public int sortingOrder { get; set; }
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessLayer : MonoBehaviour
    {
    }
}

namespace UnityEngine.U2D
{
    public class PixelPerfectCamera : MonoBehaviour
    {
    }
}
