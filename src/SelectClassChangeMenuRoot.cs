/*
 * Class-selection list for a class change, where item Index stands for ClassJob value Index + 1
 * (item 0 is class 1). It greys out the player's current class and sends that entry to the error
 * target. It fills the error target's text with either a same-class message or the class's six
 * starting parameters, and on look it opens the class status view.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Rendering;
using Localization;
using UniRx;
using TMPro;

public class SelectClassChangeMenuRoot : ClassJobMenuRoot
{
    [SerializeField] private ClassChange classChange = default;
    [SerializeField] private ClassStatusMenuRoot ClassStatusMenuRoot = default;
    [SerializeField] private ClassChangeMenuRoot ClassChangeMenuRoot = default;

    private bool IsEnableChange(int idx)
    {
        // True only when the flag at idx is set and the cursor's class differs from the player's
        // current one; e.g. with ClassJob 3, an Index of 2 gives false.
        return isEnableChangeClass[idx] == true && (Index + 1) != (int)classChange.BattlePlayer.BattleParameter.ClassJob;
    }
    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
    }

    protected override void IndexSetting()
    {
        base.IndexSetting();

        ClassChangeMenuRoot.SetParameterText(classChange.BattlePlayer, (ClassJob)(Index + 1), IsEnableChange(Index));
        if((Index + 1) == (int)classChange.BattlePlayer.BattleParameter.ClassJob)
        {
            MoveTargetError.MenuItems[0].Text = Localize.Get("GUILD_MESSAGE35", Local.OTHER);
        }
        else
        {
            MoveTargetError.MenuItems[0].Text = Localize.Get("GUILD_MESSAGE33", Local.OTHER) + "\r\n" + "\r\n";
            MoveTargetError.MenuItems[0].Text += Localize.Get("GUILD_MESSAGE34", Local.OTHER) + "\r\n";
            for (int i = 0; i < 6; i++)
            {
                // Adds one line for each parameter 0 to 5, with TextMeshPro indent tags so that
                // names and values line up in two columns.
                MoveTargetError.MenuItems[0].Text += "<indent=15>" + RPGSceneManager.BattleManager.ParameterName(i) + ":<indent=85>" + RPGSceneManager.InitParameterManager.ClassParameters[Index + 1].InitParameterString(i) + "\r\n";
            }
        }
    }

    public override void CharaClassUpdate(BattlePlayer battlePlayer)
    {
        base.CharaClassUpdate(battlePlayer);

        if (battlePlayer == null) { return; }

        // 現在クラスを特定のクラス選択肢と同じ処理にならないようグレーアウト
        if ((int)battlePlayer.BattleParameter.ClassJob == 0)
        {
            CharaClassMenuDefault();
        }
        else if ((int)(battlePlayer.BattleParameter.ClassJob - 1) < MenuItems.Length && 0 <= (int)(battlePlayer.BattleParameter.ClassJob - 1))
        {
            MenuItems[(int)(battlePlayer.BattleParameter.ClassJob - 1)].MoveTargetObj = MoveTargetError;
            MenuItems[(int)(battlePlayer.BattleParameter.ClassJob - 1)].TextObj.color = new Color(0.45882353f, 0.45882353f, 0.45882353f, 1);
        }
    }

    public override void DecideItem()
    {
        base.DecideItem();

        classChange.ClassJob = (ClassJob)(Index + 1);
    }

    public override void InputLook()
    {
        base.InputLook();

        // The first five entries always open the status view; later ones open it only when
        // changeable, and otherwise the cancel sound plays.
        if (IsEnableChange(Index) || Index < 5)
        {
            ClassStatusMenuRoot.SetDescription((ClassJob)(Index + 1));
            MenuParent.NextMenuRoot(this, ClassStatusMenuRoot);
            AudioManager.PlayDecideSE();
        }
        else
        {
            AudioManager.PlayCancelSE();
        }
    }
}
