// Stand-in for TextMesh Pro (TMPro: TMP_Text, TextMeshProUGUI, TMP_FontAsset, TMP_Dropdown, TMP_InputField;
// package not available here). Nothing is drawn: a text is a plain stored string, rich-text tags included.
// The screen of the game is the texts of the active, enabled TextMeshProUGUI objects, in hierarchy order.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        public string text { get; set; } = "";

        public TMP_FontAsset font { get; set; }

        public float fontSize { get; set; } = 36f;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        public int value { get; set; }
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text { get; set; } = "";

        public bool readOnly { get; set; }

        public void ActivateInputField()
        {
        }

        public void DeactivateInputField()
        {
        }
    }
}
