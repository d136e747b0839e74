/*
 * Renders a character's status sheet over three pages: stats, experience and equipment on one,
 * known spells on the next, and learned skills on the last. UpdateText fills the text for every
 * page from a BattlePlayer, while Page only toggles which page objects are active, so the two are
 * independent. The spell and skill pages are filled only when an RPGSceneManager is passed;
 * otherwise they keep their previous text. Start sets the fixed localized captions once.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StatusMenu : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI textStatus;
    [SerializeField] TextMeshProUGUI textExp;
    [SerializeField] TextMeshProUGUI textSoubi;
    [SerializeField] Image imageWeapon;
    [SerializeField] Image imageShield;
    [SerializeField] Image imageArmor;
    [SerializeField] Image imageHelmet;
    [SerializeField] Sprite cursedSprite;
    [SerializeField] CharacterMenu CharacterMenu;
    [SerializeField] BattlePlayerImage BattlePlayerImage;
    [SerializeField] TextMeshProUGUI caption1;
    [SerializeField] TextMeshProUGUI caption2;
    [SerializeField] TextMeshProUGUI caption3;
    [SerializeField] TextMeshProUGUI captionMagic;
    [SerializeField] TextMeshProUGUI captionSkill;
    [SerializeField] TextMeshProUGUI status1;
    [SerializeField] TextMeshProUGUI status2;
    [SerializeField] TextMeshProUGUI status3;
    [SerializeField] TextMeshProUGUI status4;
    [SerializeField] TextMeshProUGUI status5;
    [SerializeField] TextMeshProUGUI status6;
    [SerializeField] TextMeshProUGUI status7;
    [SerializeField] TextMeshProUGUI status8;
    [SerializeField] TextMeshProUGUI statusMagic;
    [SerializeField] TextMeshProUGUI statusSkill1;
    [SerializeField] TextMeshProUGUI statusSkill2;
    [SerializeField] TextMeshProUGUI statusSkill3;
    
    [SerializeField] GameObject statusObj;
    [SerializeField] GameObject expObj;
    [SerializeField] GameObject equipObj;
    [SerializeField] GameObject magicObj;
    [SerializeField] GameObject skillObj;

    /// <summary>
    /// Highest page index; pages run from 0 to pageMax.
    /// </summary>
    int pageMax = 2;

    int page = 0;

    /// <summary>
    /// Out-of-range values wrap: -1 becomes pageMax and pageMax + 1 becomes 0, so repeated page-ups
    /// cycle 0, 1, 2, 0.
    /// </summary>
    public int Page
    {
        get
        {
            return page;
        }
        set
        {
            //0:ステータス・経験値・装備ページ
            //1:魔法ページ
            //2:スキルページ
            if (value < 0)
            {
                page = pageMax;
            }
            else if (value > pageMax)
            {
                page = 0;
            }
            else
            {
                page = value;
            }

            if(page==0)
            {
                statusObj.SetActive(true);
                expObj.SetActive(true);
                equipObj.SetActive(true);
                magicObj.SetActive(false);
                skillObj.SetActive(false);
            }
            else if (page==1)
            {
                statusObj.SetActive(false);
                expObj.SetActive(false);
                equipObj.SetActive(false);
                magicObj.SetActive(true);
                skillObj.SetActive(false);
            }
            else if (page==2)
            {
                statusObj.SetActive(false);
                expObj.SetActive(false);
                equipObj.SetActive(false);
                magicObj.SetActive(false);
                skillObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// テキストの更新
    /// </summary>
    /// <param name="battlePlayer"></param>
    public void UpdateText(BattlePlayer battlePlayer,RPGSceneManager manager = null)
    {
        // A null character leaves every field as it was.
        if(battlePlayer == null) return;
        CharacterMenu.UpdateText(battlePlayer);
        BattlePlayerImage.SetImagesAndWeapon(battlePlayer, false);
        textStatus.text = battlePlayer.BattleParameter.Attack.ToString();
        textStatus.text += "\r\n" + battlePlayer.BattleParameter.Defense.ToString();
        
        // Attack and defense are followed by an empty line before the parameter rows. Each row
        // shows the base value and, when the corrected value differs, that value in parentheses;
        // for example, 12 with 15 gives "12 (15)".
        textStatus.text += "\r\n";
        for (int i = 0; i < battlePlayer.BattleParameter.ParameterList.Length; i++)
        {
            textStatus.text += "\r\n" + battlePlayer.BattleParameter.ParameterList[i].ToString();
            if(battlePlayer.BattleParameter.ParameterList[i] != battlePlayer.BattleParameter.ParameterListHosei[i])
            {
                textStatus.text += " (" + battlePlayer.BattleParameter.ParameterListHosei[i] + ")";
            }
        }


        textExp.text = battlePlayer.BattleParameter.Exp.ToString();
        textExp.text += "\r\n" + battlePlayer.BattleParameter.NextExp.ToString();

        // Equipment is written one line per slot in the order weapon, shield, armor, helmet. An
        // empty slot shows "-" and hides its icon, and a cursed item shows cursedSprite instead of
        // its own icon.
        if(battlePlayer.BattleParameter.AttackWeapon==null)
        {
            textSoubi.text = "-";
            imageWeapon.gameObject.SetActive(false);
        }
        else
        {
            imageWeapon.gameObject.SetActive(true);
            textSoubi.text = battlePlayer.BattleParameter.AttackWeapon.NameItem;
            if(battlePlayer.IsCursed(ItemKind.Weapon))
            {
                imageWeapon.sprite = cursedSprite;
            }
            else
            {
                imageWeapon.sprite = battlePlayer.BattleParameter.AttackWeapon.Icon;
            }
        }
        if(battlePlayer.BattleParameter.Shield==null)
        {
            textSoubi.text += "\r\n-";
            imageShield.gameObject.SetActive(false);
        }
        else
        {
            imageShield.gameObject.SetActive(true);
            textSoubi.text += "\r\n" + battlePlayer.BattleParameter.Shield.NameItem;
            if(battlePlayer.IsCursed(ItemKind.Shield))
            {
                imageShield.sprite = cursedSprite;
            }
            else
            {
                imageShield.sprite = battlePlayer.BattleParameter.Shield.Icon;
            }
        }
        if(battlePlayer.BattleParameter.Armor==null)
        {
            textSoubi.text += "\r\n-";
            imageArmor.gameObject.SetActive(false);
        }
        else
        {
            imageArmor.gameObject.SetActive(true);
            textSoubi.text += "\r\n" + battlePlayer.BattleParameter.Armor.NameItem;
            if(battlePlayer.IsCursed(ItemKind.Armor))
            {
                imageArmor.sprite = cursedSprite;
            }
            else
            {
                imageArmor.sprite = battlePlayer.BattleParameter.Armor.Icon;
            }
        }
        if(battlePlayer.BattleParameter.Helmet==null)
        {
            textSoubi.text += "\r\n-";
            imageHelmet.gameObject.SetActive(false);
        }
        else
        {
            imageHelmet.gameObject.SetActive(true);
            textSoubi.text += "\r\n" + battlePlayer.BattleParameter.Helmet.NameItem;
            if(battlePlayer.IsCursed(ItemKind.Helmet))
            {
                imageHelmet.sprite = cursedSprite;
            }
            else
            {
                imageHelmet.sprite = battlePlayer.BattleParameter.Helmet.Icon;
            }
        }

        // Without a manager there is no MagicManager to look up spell names, and both the spell
        // and skill pages are left untouched.
        if(manager == null) return;

        statusMagic.text = "";
        // Loops over all three magic arrays as one sequence. The class comes from dividing i by
        // MageMagic's length, so the arrays are expected to share that length.
        for (int i = 0; i < battlePlayer.BattleParameter.MageMagic.Length + battlePlayer.BattleParameter.PriestMagic.Length + battlePlayer.BattleParameter.HeroMagic.Length;i++)
        {
            MagicClass mc = (MagicClass)(i / battlePlayer.BattleParameter.MageMagic.Length);
            // Six entries go on each line and col advances every six entries, so slot row*3+col
            // reads an array column-wise: entries 0-5 show slots 0, 3, 6, 9, 12, 15; entries 6-11
            // show 1, 4 through 16; entries 12-17 show 2, 5 through 17. For example, i = 7 gives
            // row 1, col 1 and slot 4.
            int row = i % 6;
            int col = (i / 6) % 3;
            bool[] arr;
            switch (mc)
            {
                case MagicClass.Mage:
                    {
                        arr = battlePlayer.BattleParameter.MageMagic;
                        break;
                    }
                case MagicClass.Priest:
                    {
                        arr = battlePlayer.BattleParameter.PriestMagic;
                        break;
                    }
                case MagicClass.Hero:
                    {
                        arr = battlePlayer.BattleParameter.HeroMagic;
                        break;
                    }
                default:
                    {
                        arr = battlePlayer.BattleParameter.MageMagic;
                        break;
                    }
            }

            // A line break follows every six entries, plus an empty line after every eighteen.
            if(i != 0 && i % 6 == 0)
            {
                statusMagic.text += "\r\n";
                if (i % 18 == 0)
                {
                    statusMagic.text += "\r\n";
                }
            }
            // Each entry is indented by 60 per position in its line, so the six entries line up as
            // columns.
            statusMagic.text += "\u3000<indent=" + (row * 60) + ">";
            if (arr[row * 3 + col])
            {
                statusMagic.text += manager.MagicManager.MagicList(mc)[row * 3 + col].Name;
            }
            else
            {
                // Spells the character does not know show a placeholder instead of their name.
                statusMagic.text += " - ？ -";
            }
        }

        statusSkill1.text = "";
        statusSkill2.text = "";
        statusSkill3.text = "";
        // Skills are split into three columns: the first 10, the next 10 and all the rest, so 23
        // skills give 10, 10 and 3.
        for (int i = 0; i < battlePlayer.BattleParameter.Skills.Count;i++)
        {
            if (i < 10)
            {
                statusSkill1.text += $"{battlePlayer.BattleParameter.Skills[i].SkillNameNoStar}\r\n";
            }
            else if(i < 20)
            {
                statusSkill2.text += $"{battlePlayer.BattleParameter.Skills[i].SkillNameNoStar}\r\n";
            }
            else
            {
                statusSkill3.text += $"{battlePlayer.BattleParameter.Skills[i].SkillNameNoStar}\r\n";
            }
        }
    }

    /// <summary>
    /// Plays the decide sound and advances the page, wrapping from the last page back to 0.
    /// </summary>
    public void OnClickPageUp()
    {
        AudioManager.PlayDecideSE();
        Page++;
    }

    // Start is called before the first frame update
    void Start()
    {
        // These captions do not depend on the character, so they are set once here rather than in
        // UpdateText.
        caption1.text = Localize.Get("MAINMENU_STATUS_ATTRIBUTES" , Local.OTHER);
        caption2.text = Localize.Get("MAINMENU_STATUS_NEXT" , Local.OTHER);
        caption3.text = Localize.Get("MAINMENU_EQUIP" , Local.OTHER);
        status1.text = Localize.Get("ATTACK" , Local.OTHER);
        status2.text = Localize.Get("DEFENSE" , Local.OTHER);
        status3.text = Localize.Get("STR" , Local.OTHER);
        status4.text = Localize.Get("VIT" , Local.OTHER);
        status5.text = Localize.Get("AGI" , Local.OTHER);
        status6.text = Localize.Get("IQ" , Local.OTHER);
        status7.text = Localize.Get("PIE" , Local.OTHER);
        status8.text = Localize.Get("LUC" , Local.OTHER);
        captionMagic.text = Localize.Get("MAINMENU_SPELL" , Local.OTHER);
        captionSkill.text = Localize.Get("MAINMENU_SKILL" , Local.OTHER);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
