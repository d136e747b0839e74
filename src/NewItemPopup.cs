/*
 * Displays an item's name and icon by copying them into a serialized text label and sprite
 * renderer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class NewItemPopup : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI textMesh;
    [SerializeField] private SpriteRenderer spriteRenderer;

    /// <summary>
    /// Replaces whatever was shown before; both serialized fields and the item must be non-null.
    /// </summary>
    public void SetItem(Item item)
    {
        textMesh.text = item.NameItem;
        spriteRenderer.sprite = item.Icon;
    }
}
