// Stand-in for UnityEngine's Camera and Canvas (engine not available here). Nothing is drawn; the values are kept.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        // As in the engine: the first enabled camera on an active object tagged "MainCamera", or null.
        public static Camera main
        {
            get
            {
                foreach (Behaviour behaviour in Runtime.s_Behaviours)
                {
                    Camera camera = behaviour as Camera;
                    if (camera != null && camera.enabled && camera.gameObject.activeInHierarchy && camera.gameObject.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }

        public int sortingOrder { get; set; }

        public int sortingLayerID { get; set; }
    }
}
