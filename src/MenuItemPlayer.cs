/*
 * Shows one party slot in a menu: the character's name, a level label and a field sprite as icon,
 * or a dash with no icon for an empty slot. Both labels carry the item's color prefix in front of
 * their text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuItemPlayer : MenuItem
{

    [SerializeField]
    private TextMeshProUGUI levelTextGUI;

    private BattlePlayer _battlePlayer;

    private string levelText;

    public BattlePlayer BattlePlayer
    {
        get { return _battlePlayer; }
    }

    public void SetColor(Color color)
    {
        TextObj.color = color;
        levelTextGUI.color = color;
    }

    private string LevelText
    {
        get
        {
            return levelText;
        }
        set
        {
            levelText = value;
            levelTextGUI.text = color + value;
        }
    }

    public void UpdateText(BattlePlayer battlePlayer)
    {
        _battlePlayer = battlePlayer;
        // The stored reference is updated before this check, so after a null call BattlePlayer
        // also reports the slot as empty.
        if (battlePlayer == null)
        {
            Text = "-";
            LevelText = "";
            Icon.SetActive(false);
            return;
        }
        Text = battlePlayer.CharaName;
        LevelText = Localize.Get("LV_KEY", Local.OTHER) + battlePlayer.BattleParameter.Level.ToString();
        Icon.GetComponent<SpriteRenderer>().sprite = battlePlayer.PlayerImages.FieldFrontA;
        Icon.SetActive(true);
    }

    public void IsActiveIcon(bool value)
    {
        if (!value)
        {
            // Hiding the icon also clears the level label, but showing it again does not bring the
            // label back; UpdateText must be called for that.
            LevelText = "";
        }
        Icon.SetActive(value);
    }

    public override string Text
    {
        get
        {
            return text;
        }
        set
        {
            text = value;
            TextObj.text = color + text;
            // 一応同じ色にしておく
            LevelText = LevelText;
        }
    }


}
