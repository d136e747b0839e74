/*
 * An item encyclopedia that keeps the full catalogue and the list of items the player has seen,
 * and fills the detail panel for the selected entry. Reflesh rebuilds the catalogue from the item
 * list manager and then marks as seen every item that is held or equipped. RegisterIndex only
 * accepts items already in the catalogue, so the catalogue must be filled first. UpdateDescription
 * blanks the panel to placeholders and fills it only for seen items, adding equippable classes for
 * gear, enemy-type bonuses for weapons and resistances for protective gear.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// ItemIndex
/// アイテム図鑑
/// </summary>
public class ItemIndex : MonoBehaviour
{
    /// <summary>
    /// RPGSceneManager
    /// </summary>
    public RPGSceneManager RPGSceneManager;

    /// <summary>
    /// ItemListManager
    /// </summary>
    public ItemListManager ItemListManager;

    /// <summary>
    /// 名称
    /// </summary>
    [SerializeField] private TextMeshProUGUI nameitem;
    
    /// <summary>
    /// アイコン
    /// </summary>
    [SerializeField] private SpriteRenderer icon;
    
    /// <summary>
    /// 武器アイコン
    /// </summary>
    [SerializeField] private SpriteRenderer weapon;
    
    /// <summary>
    /// 説明
    /// </summary>
    [SerializeField] private TextMeshProUGUI description1;
    
    /// <summary>
    /// 説明
    /// </summary>
    [SerializeField] private TextMeshProUGUI description2;
    
    /// <summary>
    /// 説明
    /// </summary>
    [SerializeField] private TextMeshProUGUI description3;

    /// <summary>
    /// 装備不可クラス
    /// </summary>
    [SerializeField] GameObject objClass;
    
    /// <summary>
    /// 特攻条件
    /// </summary>
    [SerializeField] GameObject objSpecial;
    
    /// <summary>
    /// 特殊耐性
    /// </summary>
    [SerializeField] GameObject objResist;

    /// <summary>
    /// 装備不可クラスText
    /// </summary>
    [SerializeField] TextMeshProUGUI textClass;
    
    /// <summary>
    /// 特攻条件Text
    /// </summary>
    [SerializeField] TextMeshProUGUI textSpecial;
    
    /// <summary>
    /// 特殊耐性Text
    /// </summary>
    [SerializeField] TextMeshProUGUI textResist;

    /// <summary>
    /// アイテムリスト
    /// </summary>
    public List<Item> ItemList = new List<Item>();

    /// <summary>
    /// 閲覧済みアイテムリスト
    /// </summary>
    public List<Item> ItemIndexList = new List<Item>();
    
    /// <summary>
    /// 異質な剣
    /// </summary>
    [SerializeField] Item braveSword;
    
    /// <summary>
    /// 伝説の剣
    /// </summary>
    [SerializeField] Item oldSword;

    /// <summary>
    /// リフレッシュ
    /// </summary>
    public void Reflesh()
    {
        // The catalogue is rebuilt from scratch in this fixed kind order, which sets each item's
        // position in the menu. The seen list is not cleared, so items seen earlier stay seen.
        ItemList.Clear();
        ItemList.AddRange(ItemListManager.NormalItems);
        ItemList.AddRange(ItemListManager.BookItems);
        ItemList.AddRange(ItemListManager.Weapons);
        ItemList.AddRange(ItemListManager.Shields);
        ItemList.AddRange(ItemListManager.Armors);
        ItemList.AddRange(ItemListManager.Helmets);

        // Items in the shared inventory and in each character's four equipment slots count as
        // seen; empty slots are dropped by RegisterIndex's null check.
        foreach (Item item in RPGSceneManager.BattleManager.Items)
        {
            RegisterIndex(item);
        }
        foreach (var item in RPGSceneManager.BattleManager.PlayableChara)
        {
            RegisterIndex(item.BattleParameter.AttackWeapon);
            RegisterIndex(item.BattleParameter.Shield);
            RegisterIndex(item.BattleParameter.Armor);
            RegisterIndex(item.BattleParameter.Helmet);
        }
        foreach (var item in RPGSceneManager.BattleManager.Party)
        {
            // Party slots may be null, so only filled slots are read.
            if (item != null)
            {
                RegisterIndex(item.BattleParameter.AttackWeapon);
                RegisterIndex(item.BattleParameter.Shield);
                RegisterIndex(item.BattleParameter.Armor);
                RegisterIndex(item.BattleParameter.Helmet);
            }
        }

        // oldSword becomes seen once braveSword is in the seen list.
        if (ItemIndexList.Contains(braveSword))
        {
            RegisterIndex(oldSword);
        }
    }

    /// <summary>
    /// 閲覧済みとして登録
    /// </summary>
    public void RegisterIndex(Item item)
    {
        if (item == null)
        {
            return;
        }

        // Items outside the catalogue are ignored, and an item that is already seen is not added
        // again.
        if (!ItemIndexList.Contains(item) 
            && ItemList.Contains(item))
        {
            ItemIndexList.Add(item);
            // The achievement is set at the moment the last catalogue item becomes seen, when the
            // two counts meet.
            if (ItemIndexList.Count == ItemList.Count)
            {
                AchievementManager.SetAchievement("ACHIEVEMENT_16");
            }
        }
    }

    /// <summary>
    /// 説明を表示
    /// </summary>
    public void UpdateDescription(Item item)
    {
        // The panel is reset first, so a null or unseen item, such as an empty row past the end of
        // the list, shows only the ？？？ placeholders.
        InitDescriotion();
        if (ItemIndexList.Contains(item))
        {
            OpenDescription(item);
        }
    }

    /// <summary>
    /// 説明初期化
    /// </summary>
    private void InitDescriotion()
    {
        // This is the placeholder state for unseen entries: question marks for the name and main
        // text, no sprites, empty text areas, and all three extra sections hidden.
        nameitem.text = "？？？";
        icon.sprite = null;
        description1.text = "？？？";
        description2.text = "";
        description3.text = "";

        weapon.sprite = null;

        objClass.SetActive(false);
        objSpecial.SetActive(false);
        objResist.SetActive(false);

        textClass.text = "";
        textSpecial.text = "";
        textResist.text = "";
    }

    /// <summary>
    /// 説明表示
    /// </summary>
    private void OpenDescription(Item item)
    {
        // The fields are reset here as well, so each section starts empty before the kind-specific
        // parts below append to it.
        nameitem.text = item.NameItem;
        icon.sprite = item.Icon;
        description1.text = item.Description;
        description2.text = "";
        // The price with a G suffix is passed through the full-width converter.
        description3.text = StringWidthConverter.ConvertToFullWidth(item.Money.ToString() + "G");

        weapon.sprite = null;

        objClass.SetActive(false);
        objSpecial.SetActive(false);
        objResist.SetActive(false);

        textClass.text = "";
        textSpecial.text = "";
        textResist.text = "";

        // These are exact runtime type comparisons, so a subclass of one of these gear types would
        // not enter this branch.
        if (item.GetType() == typeof(Weapon) 
            || item.GetType() == typeof(Armor)
            || item.GetType() == typeof(Shield)
            || item.GetType() == typeof(Helmet))
        {
            BattleManager battleManager = RPGSceneManager.BattleManager;
            int indentCount = 0;
            // Enum values serve as 0-based indices into both ClassJob and ClassParameters, so the
            // enum's values must run contiguously from 0.
            for (int i = 0; i < System.Enum.GetValues(typeof(ClassJob)).Length; i++)
            {
                if (i != (int)ClassJob.Monster)
                {
                    string colorstr = "";
                    string text = "";
                    // Classes that can equip the item are shown in white, and the rest in grey.
                    if (item.EquipClass.Contains((ClassJob)i))
                    {
                        colorstr = "<color=#FFFFFF>";
                    }
                    else
                    {
                        colorstr = "<color=#757575>";
                    }

                    bool isHit = false;
                    // Classes from けんせい onward stay hidden as ？？？ until someone in the party or
                    // the playable list has that class; earlier classes always show.
                    if (i >= (int)ClassJob.けんせい)
                    {
                        // The party array is scanned first, and the playable-character loop stops
                        // at once if a match was already found.
                        for (int j = 0; j < battleManager.Party.Length; j++)
                        {
                            if (battleManager.Party[j] != null
                                && (int)battleManager.Party[j].BattleParameter.ClassJob == i)
                            {
                                isHit = true;
                                break;
                            }
                        }
                        for (int j = 0; j < battleManager.PlayableChara.Count; j++)
                        {
                            if (isHit)
                            {
                                break;
                            }

                            if (battleManager.PlayableChara[j] != null
                                && (int)battleManager.PlayableChara[j].BattleParameter.ClassJob == i)
                            {
                                isHit = true;
                            }
                        }
                    }
                    else
                    {
                        isHit = true;
                    }

                    if (isHit)
                    {
                        text = RPGSceneManager.InitParameterManager.ClassParameters[i].ClassJobName;
                    }
                    else
                    {
                        text = "？？？";
                    }

                    // Entries go in two columns: even-numbered ones start a line, and odd ones sit
                    // at indent 70 and end the line. So entries A, B and C give
                    // "A<indent=70>B</indent>" plus a line break, then "C".
                    if (indentCount % 2 == 0)
                    {
                        textClass.text += colorstr + text;
                    }
                    else
                    {
                        textClass.text += "<indent=70>" + colorstr + text + "</indent>\r\n";
                    }
                    indentCount++;
                }
            }

            // Gear also shows its status summary, the bonus and any guard labels, in the second
            // description field.
            objClass.SetActive(true);
            description2.text = item.DescriptionStatus;
        }
        if (item.GetType() == typeof(Weapon))
        {
            // The cast holds because this branch requires the exact Weapon type.
            Weapon book = (Weapon)item;
            int indentCount = 0;
            for (int i = 0; i < System.Enum.GetValues(typeof(EnemyType)).Length; i++)
            {
                // Normal, Machine and Max are not listed. Each remaining enemy type is shown white
                // when the weapon has a bonus against it and grey otherwise.
                if (i == (int)EnemyType.Normal || i == (int)EnemyType.Machine)
                {
                    continue;
                }

                if (i != (int)EnemyType.Max)
                {
                    string colorstr = "";
                    if (book.SpecialAttackTypes.Contains((EnemyType)i))
                    {
                        colorstr = "<color=#FFFFFF>";
                    }
                    else
                    {
                        colorstr = "<color=#757575>";
                    }

                    if (indentCount % 2 == 0)
                    {
                        // The enemy type's enum name is used directly as the localization key.
                        textSpecial.text += colorstr + Localize.Get(((EnemyType)i).ToString(), Local.OTHER);
                    }
                    else
                    {
                        textSpecial.text += "<indent=70>" + colorstr + Localize.Get(((EnemyType)i).ToString(), Local.OTHER) + "</indent>\r\n";
                    }
                    indentCount++;
                }
            }

            objSpecial.SetActive(true);
            // Only weapons show a weapon image; other kinds keep the null sprite set earlier.
            weapon.sprite = book.WeaponImage;
        }
        if (item.GetType() == typeof(Armor)
            || item.GetType() == typeof(Shield)
            || item.GetType() == typeof(Helmet))
        {
            int indentCount = 0;
            string colorstr = "";
            for (int i = 0; i < System.Enum.GetValues(typeof(Condition)).Length; i++)
            {
                // ふつう and のろい are not real resistances and are skipped.
                if (i == (int)Condition.ふつう
                    || i == (int)Condition.のろい)
                {
                    continue;
                }

                // A condition is shown white when the item guards against it and grey otherwise,
                // so GuardConditons must be non-null on gear.
                if (item.GuardConditons.Contains((Condition)i))
                {
                    colorstr = "<color=#FFFFFF>";
                }
                else
                {
                    colorstr = "<color=#757575>";
                }

                if (indentCount % 2 == 0)
                {
                    // The localization key is the condition's enum name followed by "_KEY".
                    textResist.text += colorstr + Localize.Get(((Condition)i).ToString() + "_KEY", Local.OTHER);
                }
                else
                {
                    textResist.text += "<indent=70>" + colorstr + Localize.Get(((Condition)i).ToString() + "_KEY", Local.OTHER) + "</indent>\r\n";
                }
                indentCount++;
            }

            // Level-drain protection comes from its own flag rather than the conditions list, and
            // it is always appended last.
            if (item.IsGuardDrain)
            {
                colorstr = "<color=#FFFFFF>";
            }
            else
            {
                colorstr = "<color=#757575>";
            }
            // This entry always uses the indent-70 prefix, whichever column the loop ended on.
            textResist.text += "<indent=70>" + colorstr + Localize.Get("LEVEL_DRAIN", Local.OTHER);

            objResist.SetActive(true);
        }
    }
}
