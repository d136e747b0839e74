/*
 * Chooses which magic class tab a party member's magic menu opens on, then refreshes that tab's
 * list. Party picks the member being served: the battle system's current input member while battle
 * is active, otherwise the main menu's member, otherwise 0. Index 0, 1 and 2 stand for Mage,
 * Priest and Hero.
 */
using UnityEngine;

public class MagicClassMenuRoot : MenuRoot
{
    [SerializeField] private bool isInBattle;

    private int Party
    {
        get
        {
            if (this.RPGSceneManager.BattleSystem.gameObject.activeInHierarchy)
            {
                return this.RPGSceneManager.BattleSystem.NowInputtingParty;
            }
            else if (this.RPGSceneManager.MainMenu.gameObject.activeInHierarchy)
            {
                return this.RPGSceneManager.MainMenu.Party;
            }
            return 0;
        }
    }

    protected override void ResetIndex()
    {
        // With command memory on in battle, the tab starts from the class of the member's previous
        // input. If that class is not mastered, it moves to the first mastered class of the other
        // two, in Mage, Priest, Hero order. Example: a previous Priest with only Hero mastered
        // gives 2. When none is mastered, the index stays as it is. Otherwise the tab follows
        // ClassJob.
        Scroll = 0;
        int party = Party;
        if (GameManager.IsRememberCommand && isInBattle)
        {
            switch (this.RPGSceneManager.BattleManager.Party[(int)party].PreInputCommand.MagicClass)
            {
                case MagicClass.Mage:
                    Index = 0;
                    break;
                case MagicClass.Priest:
                    Index = 1;
                    break;
                case MagicClass.Hero:
                    Index = 2;
                    break;
                default:
                    Index = 0;
                    break;
            }

            if (Index == 0 && !this.RPGSceneManager.BattleManager.Party[(int)party].BattleParameter.IsMasterMagic(MagicClass.Mage))
            {
                if (this.RPGSceneManager.BattleManager.Party[(int)party].BattleParameter.IsMasterMagic(MagicClass.Priest))
                {
                    Index = 1;
                    return;
                }
                else if (this.RPGSceneManager.BattleManager.Party[(int)party].BattleParameter.IsMasterMagic(MagicClass.Hero))
                {
                    Index = 2;
                    return;
                }
            }
            else if (Index == 1 && !this.RPGSceneManager.BattleManager.Party[(int)party].BattleParameter.IsMasterMagic(MagicClass.Priest))
            {
                if (this.RPGSceneManager.BattleManager.Party[(int)party].BattleParameter.IsMasterMagic(MagicClass.Mage))
                {
                    Index = 0;
                    return;
                }
                else if (this.RPGSceneManager.BattleManager.Party[(int)party].BattleParameter.IsMasterMagic(MagicClass.Hero))
                {
                    Index = 2;
                    return;
                }
            }
            else if (Index == 2 && !this.RPGSceneManager.BattleManager.Party[(int)party].BattleParameter.IsMasterMagic(MagicClass.Hero))
            {
                if (this.RPGSceneManager.BattleManager.Party[(int)party].BattleParameter.IsMasterMagic(MagicClass.Mage))
                {
                    Index = 0;
                    return;
                }
                else if(this.RPGSceneManager.BattleManager.Party[(int)party].BattleParameter.IsMasterMagic(MagicClass.Priest))
                {
                    Index = 1;
                    return;
                }
            }
        }
        else
        {
            // Each of the three listed ClassJob values opens its own tab, and any other job opens
            // tab 0.
            switch (this.RPGSceneManager.BattleManager.Party[(int)party].BattleParameter.ClassJob)
            {
                case ClassJob.まじゅつし:
                    Index = 0;
                    return;

                case ClassJob.そうりょ:
                    Index = 1;
                    return;

                case ClassJob.ゆうしゃ:
                    Index = 2;
                    return;

                default:
                    Index = 0;
                    break;
            }
        }
        
    }

    protected override void IndexSetting()
    {
        // After the base handling, the selected item's target object is cast to
        // BattleMagicMenuRoot and reloads its magic list, so each item's target must be one.
        base.IndexSetting();
        ((BattleMagicMenuRoot)MenuItems[Index].MoveTargetObj).MagicReflesh();
    }
}
