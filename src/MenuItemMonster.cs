/*
 * Shows a monster name and, for a group, its count: a count of 3 gives the color value, a colon
 * and a full-width 3.
 */
using TMPro;
using UnityEngine;

public class MenuItemMonster : MenuItem
{
    [SerializeField] private TextMeshProUGUI numText;

    public override void SetText()
    {
        Text = content;
        if (count == 1)
        {
            numText.text = "";
            return;
            
        }
        numText.text = $"{color}:{StringWidthConverter.ConvertToFullWidth(count.ToString())}";
    }
}
