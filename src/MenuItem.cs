using UnityEngine;
using UnityEngine.Events;
using TMPro;

/// <summary>
/// One selectable entry of a MenuRoot. What deciding on it does is set by CurrentKind.
/// </summary>
public class MenuItem : MonoBehaviour
{
    public enum Kind
    {
        /// <summary>
        /// Steps into MoveTargetObj (nothing more when it is null).
        /// </summary>
        NextMenu,
        /// <summary>
        /// Goes back one root.
        /// </summary>
        BackMenu,
        /// <summary>
        /// Invokes Callbacks.
        /// </summary>
        Event,
        /// <summary>
        /// Invokes Callbacks, then steps into MoveTargetObj.
        /// </summary>
        EventAndNext,
    }

    public Kind CurrentKind = Kind.NextMenu;

    public MenuRoot MoveTargetObj;

    public UnityEvent Callbacks = new UnityEvent();

    public TextMeshProUGUI TextObj;

    public GameObject Icon;

    /// <summary>
    /// Set in the scene, a localization key that Init turns into the label; set by code, the
    /// display name of what the row stands for (item or enemy name).
    /// </summary>
    public string content;

    public int count = 0;

    protected string text;

    /// <summary>
    /// Rich-text colour tag put in front of the text, e.g. "&lt;color=#F3BF3F&gt;".
    /// </summary>
    protected string color = "";

    private string currentAnime;

    public bool IsSelecting { get; set; }

    public virtual string Text
    {
        get
        {
            return text;
        }
        set
        {
            text = value;
            if (TextObj != null)
            {
                TextObj.text = color + text;
            }
        }
    }

    /// <summary>
    /// Setting the tag redraws the text with it.
    /// </summary>
    public string Color
    {
        get
        {
            return color;
        }
        set
        {
            color = value;
            Text = text;
        }
    }

    /// <summary>
    /// Called once by the MenuRoot that first lists this item. The label comes from content when
    /// the scene set a key there, else it is the text already on TextObj.
    /// </summary>
    public void Init()
    {
        if (!string.IsNullOrEmpty(content))
        {
            Text = Localize.Get(content, Local.OTHER);
        }
        else if (text == null && TextObj != null)
        {
            text = TextObj.text;
        }
    }

    public virtual void SetText()
    {
        Text = content;
    }

    /// <summary>
    /// Plays the animator state of that name ("Active", "InActive", "Hidden"); items without an
    /// Animator only remember it. MenuRoot calls this and ResetAnime only on items active in the
    /// hierarchy.
    /// </summary>
    public void Anime(string anime)
    {
        currentAnime = anime;
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.Play(anime);
        }
    }

    /// <summary>
    /// Restarts the last played state from its beginning.
    /// </summary>
    public void ResetAnime()
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null && currentAnime != null)
        {
            animator.Play(currentAnime, 0, 0f);
        }
    }

    /// <summary>
    /// Puts every renderer of this item on the sorting layer id.
    /// </summary>
    public void SetLayer(int id)
    {
        foreach (Renderer itemRenderer in GetComponentsInChildren<Renderer>(true))
        {
            itemRenderer.sortingLayerID = id;
        }
    }
}
