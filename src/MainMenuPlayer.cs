/*
 * Party list of the main menu that marks the member under the cursor. On each cursor move or
 * reset, it highlights that row in gold and plays the action animation for that member's portrait.
 * On close, it returns living members' portraits to the default pose.
 */
using UnityEngine;

public class MainMenuPlayer : PlayersMenuRoot
{
    [SerializeField]
    private BattleImageController BattleImageController;
    /// <summary>
    /// Cursor updates and resets both run IndexAnime after the base handling, so the highlight
    /// follows each index change.
    /// </summary>
    protected override void IndexSetting()
    {
        base.IndexSetting();
        IndexAnime();
    }

    protected override void ResetIndex()
    {
        base.ResetIndex();
        IndexAnime();
    }

    private void IndexAnime()
    {
        //決定されたらはっきり色が変わる。
        for (int j = 0; j < MenuItems.Length; j++)
        {
            //色変え
            MenuItems[j].IsSelecting = (j == _index);

            //表情変え　死んでるやつはやめておく。
            if (RPGSceneManager.BattleManager.Party[j] != null)
            {
                // Party is indexed by menu row, so it must be at least as long as MenuItems. Empty
                // slots only get their IsSelecting flag, and dead members get the text colour but
                // no animation.
                if (j == _index)
                {
                    if (RPGSceneManager.BattleManager.Party[j].BattleParameter.Dead == false)
                    {
                        BattleImageController.PlayAnime(j, "PlayerAction");
                    }

                    MenuItems[j].Color = "<color=#F3BF3F>";
                }
                else
                {
                    if (RPGSceneManager.BattleManager.Party[j].BattleParameter.Dead == false)
                    {
                        BattleImageController.PlayAnime(j, "PlayerDefault");
                    }
                    MenuItems[j].Color = "<color=#FFFFFF>";
                }
            }
        }
    }

    public override void Close()
    {
        base.Close();
        //死ぬ前にDefaultにする
        for (int j = 0; j < RPGSceneManager.BattleManager.Party.Length; j++)
        {
            if (BattleImageController.battlePlayerImages[j].gameObject.activeInHierarchy &&
                RPGSceneManager.BattleManager.Party[j] != null)
            {
                if (RPGSceneManager.BattleManager.Party[j].BattleParameter.Dead == false)
                {
                    BattleImageController.PlayAnime(j, "PlayerDefault");
                }
            }
        }
    }
}
