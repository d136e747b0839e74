/*
 * Shows one spell class (mage, priest or hero, chosen by MagicClass) for the acting member, in
 * battle or in the field menu. MagicReflesh fills the rows with names or placeholders and greys
 * out spells that can't be used. It also links each row to the enemy or party target menu and
 * writes one MP line per spell level. IndexSetting then runs for the cursor row. It shows the
 * description and, when the spell can't be cast, redirects the row to ErrorMessage with the
 * reason.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleMagicMenuRoot : MenuRoot
{
    public MagicClass MagicClass;

    [SerializeField] MenuRoot MenuEnemy = null;
    [SerializeField] MenuRoot MenuParty = null;

    [SerializeField] MenuRoot ErrorMessage = null;
    [SerializeField] TextMeshProUGUI Description = null;
    [SerializeField] bool isInBattle = false;

    /// <summary>
    /// Localization keys; the properties below resolve them through Localize each time they are
    /// read.
    /// </summary>
    string noMaster = "MAINMENU_MAGIC_NOT_MASTER";
    string noMP = "MAINMENU_MAGIC_NO_MP";
    string silence = "MAINMENU_MAGIC_SILENCE";
    string ngLocation = "MAINMENU_MAGIC_NG_LOCATION";
    string dead = "MAINMENU_MAGIC_DEAD";

    string NoMaster
    {
        get { return Localize.Get(noMaster, Local.OTHER); }
    }

    string NoMP
    {
        get { return Localize.Get(noMP, Local.OTHER); }
    }

    string Silence
    {
        get { return Localize.Get(silence, Local.OTHER); }
    }

    string NgLocation
    {
        get { return Localize.Get(ngLocation, Local.OTHER); }
    }

    string Dead
    {
        get { return Localize.Get(dead, Local.OTHER); }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Description.text = "";
        MagicReflesh();
    }

    /// <summary>
    /// Index of the acting member. While the battle system is active it is the battle input cursor;
    /// otherwise it is the main menu's selected member, or 0 when neither is active.
    /// </summary>
    int Party
    {
        get
        {
            if (Battle)
            {
                return RPGSceneManager.BattleSystem.NowInputtingParty;
            }
            else if (Field)
            {
                return RPGSceneManager.MainMenu.Party;
            }
            return 0;
        }
    }

    bool Battle
    {
        get { return RPGSceneManager.BattleSystem.gameObject.activeInHierarchy; }
    }

    bool Field
    {
        get { return RPGSceneManager.MainMenu.gameObject.activeInHierarchy; }
    }

    protected override void ResetIndex()
    {
        base.ResetIndex();
        // Only the in-battle instance restores the cursor, taking the row from the member's
        // remembered command.
        if (GameManager.IsRememberCommand && isInBattle)
        {
            int party = Party;
            Index = RPGSceneManager.BattleManager.Party[party].PreInputCommand.Number;
        }

    }

    protected override void IndexSetting()
    {
        base.IndexSetting();
        BattleManager battleManager = RPGSceneManager.BattleManager;
        MagicManager magicManager = RPGSceneManager.MagicManager;
        int party = Party;

        // Starts as the mage arrays; the switch replaces them for priest or hero.
        bool[] magicFragmentArray = battleManager.Party[party].BattleParameter.MageMagic;
        Magic[] magicArray = magicManager.MageMagic;
        switch (MagicClass)
        {
            case MagicClass.Mage:
                magicFragmentArray = battleManager.Party[party].BattleParameter.MageMagic;
                magicArray = magicManager.MageMagic;
                break;
            case MagicClass.Priest:
                magicFragmentArray = battleManager.Party[party].BattleParameter.PriestMagic;
                magicArray = magicManager.PriestMagic;
                break;
            case MagicClass.Hero:
                magicFragmentArray = battleManager.Party[party].BattleParameter.HeroMagic;
                magicArray = magicManager.HeroMagic;
                break;
        }

        if (magicFragmentArray[Index])
        {
            Description.text = magicArray[Index].Description;
        }
        else
        {
            Description.text = "？？？";
        }

        // Spells come three to a level and share one MP pool per level: rows 0–2 use MP[0], and
        // row 7 uses MP[2].
        if (battleManager.Party[party].BattleParameter.MP[Index / 3] == 0)
        {
            // The checks below run in sequence and each overwrites the error target and text, so
            // the last failing check wins. Not being able to act beats ちんもく, which beats
            // unlearned, then wrong location, then no MP. The normal target menu itself comes only
            // from MagicReflesh.
            MenuItems[Index].MoveTargetObj = ErrorMessage;
            ErrorMessage.MenuItems[0].Text = NoMP;
        }

        if (magicArray[Index] != null)
        {
            if ((Battle && !magicArray[Index].Battle) || (Field && !magicArray[Index].Field))
            {
                MenuItems[Index].MoveTargetObj = ErrorMessage;
                ErrorMessage.MenuItems[0].Text = NgLocation;
            }
        }

        if (!magicFragmentArray[Index])
        {
            MenuItems[Index].MoveTargetObj = ErrorMessage;
            ErrorMessage.MenuItems[0].Text = NoMaster;
        }

        if (battleManager.Party[party].BattleParameter.Condition == Condition.ちんもく)
        {
            MenuItems[Index].MoveTargetObj = ErrorMessage;
            ErrorMessage.MenuItems[0].Text = Silence;
        }

        if (!battleManager.ActionEnable(battleManager.Party[party].BattleParameter))
        {
            MenuItems[Index].MoveTargetObj = ErrorMessage;
            ErrorMessage.MenuItems[0].Text = Dead;
        }
    }

    /// <summary>
    /// Clears the description so a reopened menu shows no leftover text before IndexSetting runs.
    /// </summary>
    public override void Close()
    {
        base.Close();
        Description.text = "";
    }

    public void MagicReflesh()
    {
        BattleManager battleManager = RPGSceneManager.BattleManager;
        MagicManager magicManager = RPGSceneManager.MagicManager;
        int count;
        int party = Party;
        // An empty party slot leaves the rows as they were.
        if (battleManager.Party[party] == null) { return; }

        bool[] magicFragmentArray;
        Magic[] magicArray = magicManager.MageMagic;
        switch (MagicClass)
        {
            case MagicClass.Mage:
                magicFragmentArray = battleManager.Party[party].BattleParameter.MageMagic;
                magicArray = magicManager.MageMagic;
                break;
            case MagicClass.Priest:
                magicFragmentArray = battleManager.Party[party].BattleParameter.PriestMagic;
                magicArray = magicManager.PriestMagic;
                break;
            case MagicClass.Hero:
                magicFragmentArray = battleManager.Party[party].BattleParameter.HeroMagic;
                magicArray = magicManager.HeroMagic;
                break;
            default:
                magicFragmentArray = battleManager.Party[party].BattleParameter.MageMagic;
                magicArray = magicManager.MageMagic;
                break;
        }

        // One row per flag in the class array, so MenuItems needs at least that many entries.
        for (count = 0; count < magicFragmentArray.Length; count++)
        {
            MenuItems[count].Text = magicFragmentArray[count] ? magicArray[count].Name : "- ？ -";
            // Every row starts grey. It turns white only when the spell exists, is learned, and is
            // allowed in the current place by its Battle or Field flag.
            MenuItems[count].TextObj.color = new Color(0.46f, 0.46f, 0.46f, 1);
            if (magicArray[count] != null)
            {
                switch (magicArray[count].MagicBattleTarget)
                {
                    case BattleTarget.Enemy:
                        MenuItems[count].MoveTargetObj = MenuEnemy;
                        break;
                    case BattleTarget.Party:
                        MenuItems[count].MoveTargetObj = MenuParty;
                        break;
                    case BattleTarget.None:
                        MenuItems[count].MoveTargetObj = null;
                        break;
                }
            }
            else
            {
                // A row with no spell leads only to the error message.
                MenuItems[count].MoveTargetObj = ErrorMessage;
            }

            if (magicArray[count] != null)
            {
                if ((Battle && magicArray[count].Battle) || (Field && magicArray[count].Field))
                {
                    if (magicFragmentArray[count])
                    {
                        MenuItems[count].TextObj.color = new Color(1, 1, 1, 1);
                    }
                }
            }
        }
        MpTextReflesh(party);
    }

    [SerializeField] TextMeshProUGUI[] mpText = new TextMeshProUGUI[6];
    private void MpTextReflesh(int party)
    {
        for (int i = 0; i < mpText.Length; i++)
        {
            // One line per spell level, using TextMeshPro color tags: the label and level number,
            // then current MP over MaxMPHosei, such as 3/5.
            mpText[i].text = "<color=#00E8D8>" + Localize.Get("LV_KEY", Local.OTHER) + (i + 1).ToString() + ":<color=#FFFFFF>" + RPGSceneManager.BattleManager.Party[party].BattleParameter.MP[i].ToString() + "/" + RPGSceneManager.BattleManager.Party[party].BattleParameter.MaxMPHosei[i].ToString();
        }
    }


}
