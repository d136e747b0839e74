/*
 * Drives the party-forming screen for one selected BattlePlayer. It shows that character's status,
 * removes or changes its equipment, and moves it between the Party array and the PlayableChara
 * list held by the scene's BattleManager. After a party change it cancels the current-party
 * submenu and refreshes both menu lists and the status panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using Localization;

public class PartyMake : MonoBehaviour
{
    private RPGSceneManager rpgSceneManager;
    [SerializeField] private StatusMenu statusMenuPreview = default;
    [SerializeField] private StatusMenu statusMenu = default;
    [SerializeField] private PartyMakeMenuRoot partyMakeMenuRoot = default;
    [SerializeField] private NowPartyCharaMake nowPartyCharaMake = default;
    [SerializeField] private EquipSetting equipSetting = default;
    private BattlePlayer battlePlayer;

    /// <summary>
    /// Looked up once from the GameObject named "RPGScene" and cached; later reads reuse the stored
    /// reference.
    /// </summary>
    private RPGSceneManager RPGSceneManager
    {
        get
        {
            if (rpgSceneManager == null)
            {
                rpgSceneManager = GameObject.Find("RPGScene").GetComponent<RPGSceneManager>();
            }
            return rpgSceneManager;
        }
    }
    public BattlePlayer BattlePlayer
    {
        get { return battlePlayer; }
        // Setting null hides the preview panel and skips the refresh; a non-null player shows the
        // panel and redraws both status menus.
        set
        {
            battlePlayer = value;
            statusMenuPreview.gameObject.SetActive(value != null);
            if (value != null)
            {
                UpdateStatus();
            }
        }
    }

    public void UpdateStatus()
    {
        // The preview is drawn without the scene manager and the full status menu with it; the
        // full menu always goes back to its first page.
        statusMenuPreview.UpdateText(BattlePlayer, null);

        statusMenu.UpdateText(BattlePlayer, RPGSceneManager);
        statusMenu.Page = 0;
    }

    public void RemoveEquip()
    {
        if(BattlePlayer != null)
        {
            BattlePlayer.RemoveEquip();
            AudioManager.PlayDecideLargeSE();
        }
        // Runs even with no player, so the panels redraw either way.
        UpdateStatus();
    }
    public void ChangeEquip()
    {
        equipSetting.BattlePlayerEquip = BattlePlayer;
        AudioManager.PlayDecideSE();
    }
    public void ChangeParty()
    {
        if(BattlePlayer == null)
        {
            return;
        }

        // A member is removed by moving it to the front of PlayableChara and leaving a null slot
        // in Party; e.g. removing B from [A, B, C] leaves [A, null, C].
        if(RPGSceneManager.BattleManager.Party.Contains(BattlePlayer))
        {
            // 最低1人はパーティにいる
            if(RPGSceneManager.BattleManager.NumberPartyMember > 1)
            {
                for(int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
                {
                    if(BattlePlayer == RPGSceneManager.BattleManager.Party[i])
                    {
                        RPGSceneManager.BattleManager.PlayableChara.Insert(0, BattlePlayer);
                        RPGSceneManager.BattleManager.Party[i] = null;
                        break;
                    }
                }

                nowPartyCharaMake.MenuParent.CancelForce();
                partyMakeMenuRoot.UpdateMenuList();
                partyMakeMenuRoot.ScrollBarUpdate();
                nowPartyCharaMake.UpdateMenuList();
                AudioManager.PlayDecideLargeSE();
                UpdateStatus();
            }
        }
        else
        {
            // Stays true only when no slot in Party is null; otherwise the first null slot takes
            // the player, who also leaves PlayableChara, e.g. adding D to [A, null, null] gives
            // [A, D, null].
            bool stockEmpty = true;
            for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
            {
                if(RPGSceneManager.BattleManager.Party[i] == null)
                {
                    stockEmpty = false;
                    RPGSceneManager.BattleManager.Party[i] = BattlePlayer;
                    RPGSceneManager.BattleManager.PlayableChara.Remove(BattlePlayer);
                    break;
                }
            }

            // 空きがないと追加できない
            if (!stockEmpty)
            {
                nowPartyCharaMake.MenuParent.CancelForce();
                partyMakeMenuRoot.UpdateMenuList();
                partyMakeMenuRoot.ScrollBarUpdate();
                nowPartyCharaMake.UpdateMenuList();
                AudioManager.PlayDecideLargeSE();
                UpdateStatus();
            }
        }
    }
}
