/*
 * Runs a field shortcut window that shows the currently assigned special command and offers quick
 * actions. The actions are: use the itemMayoke item, light the dungeon, map it, assign a command
 * from the sub-menu, or run the assigned command. Each input coroutine first waits 0.15 seconds
 * and hides the window, then acts. The light and map actions try a party member's spell first
 * through PlayerNumMagic, which spends 1 MP from that caster, and otherwise consume an inventory
 * item. SpecialCommand keeps the assigned command between calls for OpenCo and InputUseCommandCo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ShortCutCommand : MonoBehaviour
{
    public RPGSceneManager RPGSceneManager;

    [SerializeField]
    private GameObject windowObj;
    [SerializeField]
    private Item itemMayoke;
    [SerializeField]
    private Item itemMap;
    [SerializeField]
    private Magic magicMap;
    [SerializeField]
    private Item itemLight;
    [SerializeField]
    private LightMagic magicLight;

    /// <summary>
    /// Null until a command is assigned. In that case OpenCo shows placeholder text and
    /// InputUseCommandCo shows a message instead of acting.
    /// </summary>
    public SpecialCommand SpecialCommand;
    [SerializeField]
    private TextMeshProUGUI commandText;

    /// <summary>
    /// Returns the party index of the first member who can cast magic, or -1. The spell is searched
    /// in the Mage, Priest and Hero lists in that order. Its position there gives magicNum and the
    /// MP slot magicNum / 3, so position 7 uses slot 2. A member qualifies when alive, free of the
    /// three listed conditions, holding at least 1 MP in that slot, and having learned the spell.
    /// With isUse true, the found member loses 1 MP.
    /// </summary>
    public int PlayerNumMagic(Magic magic, ref MagicClass magicClass, ref int magicNum, int startNum = 0, bool isUse = false)
    {
        int num = -1;
        magicClass = MagicClass.Mage;
        magicNum = -1;

        for (int i = 0; i < RPGSceneManager.MagicManager.MageMagic.Length; i++)
        {
            if (magicNum != -1)
            {
                break;
            }
            if (RPGSceneManager.MagicManager.MageMagic[i] == magic)
            {
                magicClass = MagicClass.Mage;
                magicNum = i;
                break;
            }
        }
        // Each later search breaks at once if an earlier list already held the spell, so the first
        // list containing it decides magicClass.
        for (int i = 0; i < RPGSceneManager.MagicManager.PriestMagic.Length; i++)
        {
            if (magicNum != -1)
            {
                break;
            }
            if (RPGSceneManager.MagicManager.PriestMagic[i] == magic)
            {
                magicClass = MagicClass.Priest;
                magicNum = i;
                break;
            }
        }
        for (int i = 0; i < RPGSceneManager.MagicManager.HeroMagic.Length; i++)
        {
            if (magicNum != -1)
            {
                break;
            }
            if (RPGSceneManager.MagicManager.HeroMagic[i] == magic)
            {
                magicClass = MagicClass.Hero;
                magicNum = i;
                break;
            }
        }

        int mpNum = magicNum / 3;

        for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
        {
            // Members are scanned from startNum with wraparound. With 6 members and startNum 4,
            // the order is 4, 5, 0, 1, 2, 3. The single subtraction keeps the index in range only
            // when startNum is below the party size.
            int index = i + startNum;
            if (index >= RPGSceneManager.BattleManager.Party.Length)
            {
                index -= RPGSceneManager.BattleManager.Party.Length;
            }

            BattlePlayer battlePlayer = RPGSceneManager.BattleManager.Party[index];
            if (battlePlayer != null && !battlePlayer.BattleParameter.Dead &&
                battlePlayer.BattleParameter.Condition != Condition.ちんもく &&
                battlePlayer.BattleParameter.Condition != Condition.まひ &&
                battlePlayer.BattleParameter.Condition != Condition.ねむり &&
                battlePlayer.BattleParameter.MP[mpNum] >= 1)
            {
                switch (magicClass)
                {
                    case MagicClass.Mage:
                        if (battlePlayer.BattleParameter.MageMagic[magicNum])
                        {
                            num = index;
                        }
                        break;
                    case MagicClass.Priest:
                        if (battlePlayer.BattleParameter.PriestMagic[magicNum])
                        {
                            num = index;
                        }
                        break;
                    case MagicClass.Hero:
                        if (battlePlayer.BattleParameter.HeroMagic[magicNum])
                        {
                            num = index;
                        }
                        break;
                    default:
                        break;
                }

            }
            if (num != -1)
            {
                break;
            }
        }

        if (num != -1 && isUse)
        {
            RPGSceneManager.BattleManager.Party[num].BattleParameter.MP[mpNum] -= 1;
        }
        return num;
    }

    /// <summary>
    /// Sets the label, waits 0.15 seconds, then shows the window. It stays visible only while input
    /// is enabled, cancel is held and the player is not moving. Releasing cancel or starting to
    /// move hides it.
    /// </summary>
    public IEnumerator OpenCo()
    {
        if (SpecialCommand != null)
        {
            commandText.text = SpecialCommand.CommandName;
        }
        else
        {
            commandText.text = Localize.Get("ENENT_MESSAGE56", Local.OTHER);
        }

        yield return new WaitForSeconds(0.15f);
        windowObj.SetActive(true);
        while (PlayerInputManager.IsInputEnable && PlayerInputManager.CancelIsPressed && !RPGSceneManager.Player.IsMoving)
        {
            yield return null;
        }
        windowObj.SetActive(false);
    }

    /// <summary>
    /// If the inventory holds itemMayoke, the player's Mayoke receives CountMayoke from the item's
    /// magic. One copy is removed after the message has finished. Otherwise a message names the
    /// item.
    /// </summary>
    public IEnumerator InputMayokeCo()
    {
        yield return new WaitForSeconds(0.15f);
        windowObj.SetActive(false);

        if (RPGSceneManager.BattleManager.Items.Contains(itemMayoke))
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE13", Local.OTHER));
            RPGSceneManager.Player.Mayoke(((MayokeMagic)itemMayoke.Magic).CountMayoke);
            RPGSceneManager.BattleManager.Items.Remove(itemMayoke);
        }
        else
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE51", Local.OTHER).Replace("{item}", itemMayoke.NameItem));
        }
    }

    /// <summary>
    /// Prefers casting magicLight from the first eligible member starting at TopCharacterNum, which
    /// spends that member's MP. Otherwise it consumes one itemLight. On either path the light count
    /// is reset only after LightUp has finished.
    /// </summary>
    public IEnumerator InputLightCo()
    {
        yield return new WaitForSeconds(0.15f);
        windowObj.SetActive(false);


        MagicClass magicClass = MagicClass.Mage;
        int num = -1;
        int characterNum = -1;

        characterNum = PlayerNumMagic(magicLight, ref magicClass, ref num, RPGSceneManager.TopCharacterNum, true);

        if (characterNum != -1)
        {
            string name = RPGSceneManager.BattleManager.Party[characterNum].charaName;
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE52", Local.OTHER).Replace("{magic}", magicLight.Name).Replace("{name}", name));
            yield return RPGSceneManager.MapManager.DungeonLight.LightUp(magicLight.LightSize);
            RPGSceneManager.MapManager.LightCountReset();
        }
        else if (RPGSceneManager.BattleManager.Items.Contains(itemLight))
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE53", Local.OTHER).Replace("{item}", itemLight.NameItem));
            // The item path uses the item's own LightMagic size, not magicLight's.
            yield return RPGSceneManager.MapManager.DungeonLight.LightUp(((LightMagic)itemLight.Magic).LightSize);
            RPGSceneManager.MapManager.LightCountReset();
            RPGSceneManager.BattleManager.Items.Remove(itemLight);
        }
        else
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE51", Local.OTHER).Replace("{item}", itemLight.NameItem));
        }
    }

    public IEnumerator InputHealCo()
    {
        yield return new WaitForSeconds(0.15f);
        windowObj.SetActive(false);
    }

    /// <summary>
    /// Follows the same order as the light shortcut: a member casting magicMap first, then itemMap.
    /// Mapping runs before ViewMap is shown. On the item path the item is removed only after the
    /// ViewMap coroutine finishes.
    /// </summary>
    public IEnumerator InputMappingCo()
    {
        yield return new WaitForSeconds(0.15f);
        windowObj.SetActive(false);


        MagicClass magicClass = MagicClass.Mage;
        int num = -1;
        int characterNum = -1;

        characterNum = PlayerNumMagic(magicMap, ref magicClass, ref num, RPGSceneManager.TopCharacterNum, true);

        if (characterNum != -1)
        {
            string name = RPGSceneManager.BattleManager.Party[characterNum].charaName;
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE52", Local.OTHER).Replace("{magic}", magicMap.Name).Replace("{name}", name));
            RPGSceneManager.MapManager.Mapping(RPGSceneManager.Player, 0);
            yield return RPGSceneManager.DungeonMap.ViewMap(RPGSceneManager.MapManager, RPGSceneManager.Player);
        }
        else if (RPGSceneManager.BattleManager.Items.Contains(itemMap))
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE53", Local.OTHER).Replace("{item}", itemMap.NameItem));

            RPGSceneManager.MapManager.Mapping(RPGSceneManager.Player, 0);
            yield return RPGSceneManager.DungeonMap.ViewMap(RPGSceneManager.MapManager, RPGSceneManager.Player);

            RPGSceneManager.BattleManager.Items.Remove(itemMap);
        }
        else
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE51", Local.OTHER).Replace("{item}", itemMap.NameItem));
        }
    }

    /// <summary>
    /// Takes either the race command or the class command of the sub-menu's current BattlePlayer,
    /// depending on IsSelectedRaceSkill. It stores that command and updates the label before
    /// announcing the assignment.
    /// </summary>
    public IEnumerator InputSetCommandCo()
    {
        yield return new WaitForSeconds(0.15f);
        windowObj.SetActive(false);


        if (RPGSceneManager.SubMenu.IsSelectedRaceSkill)
        {
            SpecialCommand = RPGSceneManager.SubMenu.BattlePlayer.BattleParameter.RaceCommand;
        }
        else
        {
            SpecialCommand = RPGSceneManager.SubMenu.BattlePlayer.BattleParameter.ClassCommand;
        }
        commandText.text = SpecialCommand.CommandName;
        yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE55", Local.OTHER).Replace("{skill}", SpecialCommand.CommandName));
    }

    public IEnumerator InputUseCommandCo()
    {
        yield return new WaitForSeconds(0.15f);
        windowObj.SetActive(false);

        if (SpecialCommand == null)
        {
            yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE58", Local.OTHER));
        }
        else
        {
            int characterNum = -1;
            // Finds the first living member, in party order, whose class command or race command
            // is the assigned one. If none matches, characterNum stays -1 and only a message is
            // shown.
            for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
            {
                if (RPGSceneManager.BattleManager.Party[i] != null && !RPGSceneManager.BattleManager.Party[i].BattleParameter.Dead)
                {
                    if (RPGSceneManager.BattleManager.Party[i].BattleParameter.ClassCommand == SpecialCommand)
                    {
                        characterNum = i;
                        break;
                    }
                    else if (RPGSceneManager.BattleManager.Party[i].BattleParameter.RaceCommand == SpecialCommand)
                    {
                        characterNum = i;
                        break;
                    }
                }
            }

            if (characterNum == -1)
            {
                yield return RPGSceneManager.MessageWindow.ShowMessage(Localize.Get("ENENT_MESSAGE57", Local.OTHER).Replace("{skill}", SpecialCommand.CommandName));
            }
            else
            {
                // The command's field action runs for the matched member, so text such as the
                // character name comes from that member.
                yield return SpecialCommand.FieldAction(RPGSceneManager, characterNum);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // The window starts hidden and appears only while OpenCo runs.
        windowObj.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
