/*
 * Top-level battle command menu for the member whose input is being taken. On activation, it
 * points the second row at a ちんもく or normal submenu. It also renames the third and fourth rows
 * after the member's race and class commands and attaches the target menu each command needs.
 * Moving the cursor updates a guide text for the row, and the Look input shows or hides that
 * guide.
 */
using UnityEngine;

public class BattleMenuRoot : MenuRoot
{
    private int _party;

    [SerializeField] MenuRoot Silence = null;
    [SerializeField] MenuRoot NotSilence = null;

    [SerializeField] MenuRoot TargetEnemy = null;
    [SerializeField] MenuRoot TargetParty = null;

    [SerializeField] GameObject GuideObj = null;
    [SerializeField] TMPro.TextMeshProUGUI guideText = null;

    protected override void ResetIndex()
    {
        base.ResetIndex();
        _party = RPGSceneManager.BattleSystem.NowInputtingParty;
        if (RPGSceneManager.BattleManager.Party[_party] != null && GameManager.IsRememberCommand)
        {
            // The remembered SelectedCommand's numeric value is used directly as the row, so the
            // enum order matches the row order.
            Index = (int)RPGSceneManager.BattleManager.Party[_party].PreInputCommand.SelectedCommand;
        }
    }

    protected override void OnIsActive()
    {
        base.OnIsActive();

        BattleManager battleManager = RPGSceneManager.BattleManager;
        int party = RPGSceneManager.BattleSystem.NowInputtingParty; _party = party;

        // Row numbers are fixed: 1 leads to the magic submenus, 2 is the race command and 3 is the
        // class command.
        int exMagicIndex = 1;

        if (battleManager.Party[party].BattleParameter.Condition == Condition.ちんもく)
        {
            MenuItems[exMagicIndex].MoveTargetObj = Silence;
        }
        else
        {
            MenuItems[exMagicIndex].MoveTargetObj = NotSilence;
        }

        int raceIndex = 2;
        MenuItems[raceIndex].Text = battleManager.Party[party].BattleParameter.RaceCommand.CommandName;
        switch (battleManager.Party[party].BattleParameter.RaceCommand.BattleTarget)
        {
            case BattleTarget.Enemy:
                MenuItems[raceIndex].MoveTargetObj = TargetEnemy;
                break;
            case BattleTarget.Party:
                MenuItems[raceIndex].MoveTargetObj = TargetParty;
                break;
            case BattleTarget.None:
                MenuItems[raceIndex].MoveTargetObj = null;
                break;
        }

        int classIndex = 3;
        MenuItems[classIndex].Text = battleManager.Party[party].BattleParameter.ClassCommand.CommandName;
        switch (battleManager.Party[party].BattleParameter.ClassCommand.BattleTarget)
        {
            case BattleTarget.Enemy:
                MenuItems[classIndex].MoveTargetObj = TargetEnemy;
                break;
            case BattleTarget.Party:
                MenuItems[classIndex].MoveTargetObj = TargetParty;
                break;
            case BattleTarget.None:
                MenuItems[classIndex].MoveTargetObj = null;
                break;
        }
    }

    public override void InputLook()
    {
        base.InputLook();
        GuideObj.SetActive(!GuideObj.activeInHierarchy);
    }

    protected override void IndexSetting()
    {
        base.IndexSetting();
        // Rows 2 and 3 show the member's own command descriptions, and the others use fixed
        // localized texts. _party is the member stored by ResetIndex or OnIsActive.
        switch (_index)
        {
            case 0:
                guideText.text = Localize.Get("BATTLE_SYSTEM_MESSAGE19", Local.OTHER);
                break;
            case 1:
                guideText.text = Localize.Get("BATTLE_SYSTEM_MESSAGE20", Local.OTHER);
                break;
            case 2:
                guideText.text = RPGSceneManager.BattleManager.Party[_party].BattleParameter.RaceCommand.DescriptionBattle;
                break;
            case 3:
                guideText.text = RPGSceneManager.BattleManager.Party[_party].BattleParameter.ClassCommand.DescriptionBattle;
                break;
            case 4:
                guideText.text = Localize.Get("BATTLE_SYSTEM_MESSAGE21", Local.OTHER);
                break;
            case 5:
                guideText.text = Localize.Get("BATTLE_SYSTEM_MESSAGE22", Local.OTHER);
                break;
        }
    }
}
