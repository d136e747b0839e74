// Stand-in for uGUI (UnityEngine.UI: Graphic, MaskableGraphic, Image) and UnityEngine.EventSystems
// (UIBehaviour, EventSystem; engine not available here). Nothing is drawn; the values are kept.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        // As in the engine: the last EventSystem enabled.
        public static EventSystem current { get; private set; }

        // Nothing is selectable here, so the selection is not kept.
        public void SetSelectedGameObject(GameObject selected)
        {
        }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        // A graphic's object has a RectTransform, as the engine's RequireComponent gives it.
        public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }
}
