/*
 * Battle command menu built on Menu. Each confirmed choice is written into
 * BattleSystem.TempInputCommand according to the name of the current menu root's GameObject, and
 * input ends by clearing NowInput either when the chosen item has no MoveTargetObj or when cancel
 * pops the last root off the stack. Holding decide is handled by two flags shared between
 * InputEnter and the HoldKey coroutine: HoldKey sets isHoldKey once the key has been held 0.4
 * seconds, after which InputEnter decides every frame without waiting for a fresh press. Init and
 * InputCancel clear both flags.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 戦闘メニュー
/// </summary>
public class BattleWindow : Menu
{
    /// <summary>
    /// 長押し中
    /// </summary>
    private bool isHoldKey = false;

    public SpriteRenderer SpriteRenderer;

    /// <summary>
    /// True while a HoldKey coroutine runs; stops InputEnter from starting a second one for the
    /// same hold.
    /// </summary>
    private bool isInHoldCo = false;

    /// <summary>
    /// Clears both hold flags so a hold left over from an earlier input session cannot auto-decide.
    /// </summary>
    public void Init()
    {
        this.isHoldKey = false;
        this.isInHoldCo = false;
    }

    public override void Open()
    {
        base.Open();
        countV = 0;
        countH = 0;
        countS = 0;
    }

    /// <summary>
    /// 終了後確定キーを押しっぱなしだとずっと次へ次へとやってしまう
    /// それを防止するために、押しっぱなしから一定時間後に
    /// 長押し中を防ぐフラグを立てる
    /// </summary>
    /// <param name="current">カレントメニューアイテム</param>
    /// <param name="isForce">強制入力</param>
    /// <returns></returns>
    protected override IEnumerator InputEnter(MenuRoot current, bool isForce = false)
    {
        // Hold mode: decides at once and then waits a single frame, so a held key advances roughly
        // one decision per frame plus whatever Decide itself waits.
        if (this.isHoldKey)
        {
            yield return Decide(current);
            yield return null;
        }
        else
        {
            // Normal mode: decides only on a fresh trigger, then waits up to 0.4 s while the key
            // stays down so the same press is not read again; releasing the key ends the wait
            // early.
            if (PlayerInputManager.DecideTriggered)
            {
                yield return Decide(current);
            }
            if (!this.isInHoldCo)
            {
                this.StartCoroutine(HoldKey());
            }
            float time = 0;
            while (time < 0.4)
            {
                //一つ前のメニューへ戻った時とかだと押下継続扱いにならない
                if (!PlayerInputManager.DecideIsPressed)
                {
                    break;
                }
                time += Time.deltaTime;
                yield return null;
            }
        }
    }

    /// <summary>
    /// 押しっぱなしでメニュー推移の時間を計測
    /// </summary>
    private IEnumerator HoldKey()
    {
        this.isInHoldCo = true;
        float time = 0f;
        //再度押下されて、長押し規定時間経過するまでループ
        while (PlayerInputManager.DecideIsPressed)
        {
            time += Time.deltaTime;
            yield return null;
            //時間経過後フラグを立てる
            if (time >= 0.4 && !this.isHoldKey)
            {
                this.isHoldKey = true;
            }
        }
        //管理する変数を破棄
        this.isHoldKey = false;
        this.isInHoldCo = false;
    }

    /// <summary>
    /// キャンセルボタンの処理
    /// </summary>
    /// <param name="current">現在のメニューアイテム</param>
    /// <returns></returns>
    protected override IEnumerator InputCancel(MenuRoot current)
    {
        // Clearing the flags on cancel keeps a hold from carrying over into the menu being
        // returned to.
        this.isHoldKey = false;
        this.isInHoldCo = false;
        yield return base.InputCancel(current);
    }

    /// <summary>
    /// 次の決定、ジャンプ先の命令
    /// </summary>
    /// <param name="current">現在のメニューアイテム</param>
    /// <returns></returns>
    protected override IEnumerator DecideNext(MenuRoot current)
    {
        var battleSystem = RPGSceneManager.BattleSystem;
        // Roots whose names are not listed skip straight to the MoveTargetObj check below.
        switch (current.gameObject.name)
        {
            case "SelectedCommand":
                // The menu order must match the SelectedCommand enum order, since the cursor index
                // is cast directly.
                battleSystem.TempInputCommand.SelectedCommand = (SelectedCommand)current.Index;
                // Enum values not listed leave CommandName as it was.
                switch (battleSystem.TempInputCommand.SelectedCommand)
                {
                    case SelectedCommand.Attack:
                        battleSystem.TempInputCommand.CommandName = current.CurrentItem.Text;
                        break;
                    case SelectedCommand.ClassCommand:
                        battleSystem.TempInputCommand.CommandName = current.CurrentItem.Text;
                        break;
                    case SelectedCommand.RaceCommand:
                        battleSystem.TempInputCommand.CommandName = current.CurrentItem.Text;
                        break;
                    case SelectedCommand.Run:
                        battleSystem.TempInputCommand.CommandName = current.CurrentItem.Text;
                        break;
                }
                break;
            case "Target":
                battleSystem.TempInputCommand.Target = current.Index;
                battleSystem.TempInputCommand.TargetEnemy = current.Index;
                break;
            case "TargetPlayer":
                // Converts the on-screen index, which skips empty party slots, into the Party
                // array slot; e.g. Party [A, null, C] with Index 1 yields target 2. If no slot
                // matches, target stays 0.
                int target = 0;
                int num = current.Index;
                for (int i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++)
                {
                    if (RPGSceneManager.BattleManager.Party[i] != null)
                    {
                        if (num == 0)
                        {
                            target = i;
                            break;
                        }
                        num--;
                    }
                }
                battleSystem.TempInputCommand.Target = target;
                battleSystem.TempInputCommand.TargetParty = target;
                break;
            case "MagicClass":
                battleSystem.TempInputCommand.MagicClass = (MagicClass)current.Index;
                break;
            case "Number":
                battleSystem.TempInputCommand.Number = current.Index;
                battleSystem.TempInputCommand.CommandName = current.CurrentItem.Text;
                break;
            case "ItemList":
                battleSystem.TempInputCommand.CommandName = current.CurrentItem.content;
                // The item is found by name and the first match wins; if nothing matches, Item
                // keeps its previous value.
                for (int i = 0; i < RPGSceneManager.BattleManager.Items.Count; i++)
                {
                    if (RPGSceneManager.BattleManager.Items[i].NameItem == current.MenuItems[current.Index].content)
                    {
                        battleSystem.TempInputCommand.Item = RPGSceneManager.BattleManager.Items[i];
                        break;
                    }
                }
                break;
            case "MenuRootIndex":
                yield break;
        }
        //ターゲット選択の際に攻撃を行うか、行動を打ち切るかの判定へ
        if (current.CurrentItem.MoveTargetObj == null)
        {
            //戦闘メニューを非表示にする
            current.StartAnime("Hidden");
            battleSystem.NowInput = false;
        }
        else if (battleSystem.NowInput)
        {
            yield return base.DecideNext(current);
        }
        yield return null;
    }

    /// <summary>
    /// キャンセルボタンを押された場合の処理
    /// </summary>
    /// <param name="current"></param>
    protected override void Cancel(MenuRoot current)
    {
        var battleSystem = RPGSceneManager.BattleSystem;
        //戦闘メニューを非表示にする
        current.StartAnime("Hidden");
        current.ColorOff();
        current.Close();
        // With roots still on the stack, focus returns to the previous root; popping the last root
        // marks the whole input as cancelled.
        _menuRootStack.Pop();
        if (_menuRootStack.Count > 0)
        {
            ChangeMenuItem(_menuRootStack.Peek());
        }
        else
        {
            battleSystem.CancelInput = true;
            battleSystem.NowInput = false;
        }
    }
}
