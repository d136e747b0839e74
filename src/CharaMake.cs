/*
 * Runs the guild menu: creating, class-changing and deleting characters, with a footer message
 * chosen by the name of the active menu root's GameObject. Creation takes a fixed path through
 * shared state. FirstMenuGroup rolls BonusPoint and bonusPointMax. Race creates the temporary
 * newBattlePlayer with the race's base stats, and name input writes its name. InputRight and
 * InputLeft move points between the pool and its six stats, and GenerateCharacter copies the
 * result into a new roster character. Race must therefore come before the Point step and
 * GenerateCharacter, which both use newBattlePlayer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class CharaMake : Menu
{
    public BattlePlayer defaultBattlePlayer;

    public InitParameterManager InitParameterManager;

    // 仮作成用
    public BattlePlayer newBattlePlayer;

    // 一時保存用
    public BattlePlayer tempBattlePlayer;

    // ボーナスポイント
    private int bonusPoint = 5;
    /// <summary>
    /// The rolled pool size. InputLeft refuses to refund past it, and cancelling on the Point menu
    /// restores BonusPoint to it.
    /// </summary>
    private int bonusPointMax = 5;

    [SerializeField] private TextMeshProUGUI bonusText;

    public CharaClassMenuRoot CharaClassMenuRoot;

    public CharaColorMenuRoot CharaColorMenuRoot;

    [SerializeField] private DeleteCharacter DeleteCharacter;

    public int Party { get; set; }

    public int BonusPoint
    {
        get
        {
            return this.bonusPoint;
        }
        set
        {
            // Every assignment also rewrites the on-screen label, so the label stays in step with
            // the stored value.
            this.bonusText.text = Localize.Get("GUILD_MESSAGE31", Local.OTHER) + "：" + value.ToString();
            this.bonusPoint = value;
        }
    }

    // メッセージ
    [SerializeField] private TextMeshKeyIcon message;

    public string Message
    {
        get
        {
            return this.message.text;
        }
        set
        {
            this.message.text = value;
        }
    }

    // ステータスメニュー
    [SerializeField] private StatusMenu statusMenu;

    public BattlePlayerImage BattlePlayerImage;

    /// <summary>
    /// Set on Open and cleared the first time FirstMenuGroup is shown. The greeting GUILD_MESSAGE10
    /// is therefore shown once per opening, and GUILD_MESSAGE11 after that.
    /// </summary>
    private bool isFirstOpen;

    [SerializeField] private MenuItem menuItemMakeCharacter;
    [SerializeField] private MenuRoot MakeCharacterMenuRoot;
    [SerializeField] private MenuRoot errorMenuRoot;

    public override void Open()
    {
        this.isFirstOpen = true;

        // キャラ作成メニューの有効化チェック
        this.UpdateMenuItem();
        base.Open();
    }

    /// <summary>
    /// メニューカーソルが指しているメニューの変更によって、フッター文章も変える
    /// </summary>
    /// <param name="menuRoot"></param>
    protected override void ChangeMenuItem(MenuRoot menuRoot)
    {
        base.ChangeMenuItem(menuRoot);
        // Cases must match the GameObject names exactly; a name with no case leaves the previous
        // message on screen.
        switch (menuRoot.gameObject.name)
        {
            case "FirstMenuGroup":
                if (this.isFirstOpen)
                {
                    this.Message = Localize.Get("GUILD_MESSAGE10", Local.OTHER);
                    this.isFirstOpen = false;
                }
                else
                {
                    this.Message = Localize.Get("GUILD_MESSAGE11", Local.OTHER);
                }
                break;
            case "Race":
                this.Message = Localize.Get("GUILD_MESSAGE12", Local.OTHER);
                break;
            case "Hiragana":
                this.Message = Localize.Get("NAME_INPUT4", Local.OTHER);
                break;
            case "Point":
                this.Message = Localize.Get("GUILD_MESSAGE14", Local.OTHER);
                break;
            case "Class":
                this.Message = Localize.Get("GUILD_MESSAGE15", Local.OTHER);
                break;
            case "ConfirmCharaMake":
                this.Message = Localize.Get("GUILD_MESSAGE16", Local.OTHER);
                break;
            case "StatusMenuCharaMake":
                this.Message = Localize.Get("GUILD_MESSAGE17", Local.OTHER).Replace("{name}", this.newBattlePlayer.charaName);
                break;
            case "PartyMake":
                this.Message = Localize.Get("GUILD_MESSAGE18", Local.OTHER);
                break;
            case "ClassChange":
                this.Message = Localize.Get("GUILD_MESSAGE19", Local.OTHER);
                break;
            case "SelectClassChange":
                this.Message = Localize.Get("GUILD_MESSAGE20", Local.OTHER);
                break;
            case "ConfirmClassChange":
                this.Message = Localize.Get("GUILD_MESSAGE21", Local.OTHER);
                break;
            case "SelectKeishoSkill":
                this.Message = Localize.Get("GUILD_MESSAGE22", Local.OTHER);
                break;
            case "KeishoSkill":
                this.Message = Localize.Get("GUILD_MESSAGE23", Local.OTHER);
                break;
            case "StatusMenuClassChange":
                this.Message = Localize.Get("GUILD_MESSAGE24", Local.OTHER);
                break;
            case "DeleteCharacter":
                this.Message = Localize.Get("GUILD_MESSAGE25", Local.OTHER);
                break;
            case "ConfirmCharaDelete1":
                // DeleteCharacter.DeleteBattlePlayer must be set before this menu is reached, or
                // reading its name fails.
                this.Message = Localize.Get("GUILD_MESSAGE26", Local.OTHER).Replace("{name}", this.DeleteCharacter.DeleteBattlePlayer.charaName);
                break;
            case "ConfirmCharaDelete2":
                this.Message = Localize.Get("GUILD_MESSAGE27", Local.OTHER);
                break;
            case "ConfirmCharaDelete3":
                this.Message = Localize.Get("GUILD_MESSAGE28", Local.OTHER).Replace("{name}", this.DeleteCharacter.DeleteBattlePlayer.charaName);
                break;
            case "ChangeName":
                this.Message = Localize.Get("GUILD_MESSAGE53", Local.OTHER);
                break;
            case "ChangeColor":
                this.Message = Localize.Get("GUILD_MESSAGE56", Local.OTHER);
                break;
        }
    }

    [SerializeField] private NameInputUI nameInputUI;

    protected override IEnumerator DecideNext(MenuRoot current)
    {
        switch (current.gameObject.name)
        {
            case "FirstMenuGroup":
                // The integer overload of Random.Range excludes its upper bound, so the roll is 5
                // to 10 points.
                BonusPoint = Random.Range(5, 11);
                this.bonusPointMax = BonusPoint;

                //65536分の１でボーナスポイント30
                if (Random.Range(0, 65536) == 0)
                {
                    BonusPoint = 30;
                    bonusPointMax = 30;
                }

                this.nameInputUI.CharaName = "";
                break;
            case "Race":
                if (this.newBattlePlayer != null)
                {
                    // Only one temporary character is kept: choosing a race again discards the
                    // earlier one.
                    Object.Destroy(this.newBattlePlayer.gameObject);
                    this.newBattlePlayer = null;
                }
                this.newBattlePlayer = Object.Instantiate<BattlePlayer>(defaultBattlePlayer, RPGSceneManager.BattleManager.transform);
                // The race menu's cursor index is used as the RaceParameters index, so the menu
                // order must match that list.
                InitParameterManager.RaceParameters[current.Index].InitialParameter.Data.CopyTo(this.newBattlePlayer.BattleParameter);

                current.CurrentItem.MoveTargetObj = this.nameInputUI.MenuRootFirst;

                // Without direct input, this pushes two menus by hand: the name input's first
                // root, then that root's current target. It waits one frame between the pushes. It
                // ends with yield break, so base.DecideNext is not run for this step.
                if (!this.nameInputUI.IsDirectInput)
                {
                    current.StartAnime("InActive");
                    current.CurrentItem.MoveTargetObj.IsActive = true;
                    _menuRootStack.Push(current.CurrentItem.MoveTargetObj);

                    current.ColorOff();
                    ChangeMenuItem(_menuRootStack.Peek());
                    yield return null;

                    MenuRoot firstMenu = _menuRootStack.Peek();
                    firstMenu.StartAnime("InActive");
                    firstMenu.CurrentItem.MoveTargetObj.IsActive = true;
                    _menuRootStack.Push(firstMenu.CurrentItem.MoveTargetObj);

                    firstMenu.ColorOff();
                    ChangeMenuItem(_menuRootStack.Peek());

                    yield break;
                }
                break;
            case "Hiragana":
                this.DecideSE();
                // Only the last item with a target counts as confirming the name; the cast
                // requires this menu root to be a TextInputMenuRoot.
                if (current.Index == current.MenuItems.Length - 1 && current.CurrentItem.MoveTargetObj != null)
                {
                    this.newBattlePlayer.CharaName = ((TextInputMenuRoot)current).CharaName;
                    AudioManager.PlayDecideSE();
                }
                break;
            case "DirectInputConfirm":
                AudioManager.PlayDecideSE();
                this.newBattlePlayer.CharaName = this.nameInputUI.CharaName;
                break;
            case "Point":
                // Leaving the Point menu needs every point spent. For example, 2 points left sends
                // the cursor to MoveTargetError instead.
                if (this.BonusPoint == 0)
                {
                    current.CurrentItem.MoveTargetObj = ((BonusPointMenuRoot)current).MoveTarget;
                    break;
                }

                current.CurrentItem.MoveTargetObj = ((BonusPointMenuRoot)current).MoveTargetError;
                break;
        }

        // Items with no target end the step without base handling.
        if (current.CurrentItem.MoveTargetObj != null)
        {
            yield return base.DecideNext(current);
        }
        yield return null;
    }

    protected override IEnumerator InputRight(MenuRoot current)
    {
        if (current.gameObject.name == "Point")
        {
            // A point is spent only while points remain and countH is 0. Incrementing countH
            // afterwards blocks further changes until countH goes back to 0.
            if (this.BonusPoint != 0 && this.countH == 0)
            {
                this.BonusPoint--;
                // The index order must match the item order on BonusPointMenuRoot, which is str,
                // vit, agi, iq, pie, luc.
                switch (current.Index)
                {
                    case 0:
                        this.newBattlePlayer.BattleParameter.str++;
                        break;
                    case 1:
                        this.newBattlePlayer.BattleParameter.vit++;
                        break;
                    case 2:
                        this.newBattlePlayer.BattleParameter.agi++;
                        break;
                    case 3:
                        this.newBattlePlayer.BattleParameter.iq++;
                        break;
                    case 4:
                        this.newBattlePlayer.BattleParameter.pie++;
                        break;
                    case 5:
                        this.newBattlePlayer.BattleParameter.luc++;
                        break;
                }
                this.countH++;
                // Reassigning Index to its own value leaves the value as it is and only runs the
                // Index setter again.
                current.Index = current.Index;
            }
            yield return null;
        }

        // The base input handling also runs after the Point menu logic above.
        yield return base.InputRight(current);
    }

    /// <summary>
    /// Finalises the temporary character, then copies its parameters, name and colour choice into a
    /// freshly created character. That copy, not newBattlePlayer, is added to PlayableChara and
    /// shown on the status menu.
    /// </summary>
    public void GenerateCharacter()
    {
        this.newBattlePlayer.BattleParameter.ClassJob = CharaClassMenuRoot.TempClass;
        // Max HP is recomputed after the class is set, so HP is filled against the class's value.
        this.RPGSceneManager.BattleManager.RefleshMaxHP(this.newBattlePlayer.BattleParameter);
        this.newBattlePlayer.BattleParameter.HP = this.newBattlePlayer.BattleParameter.MaxHP;
        this.newBattlePlayer.InitialBattleParameter = null;
        this.newBattlePlayer.RefleshStatus();
        this.newBattlePlayer.BattleParameter.SkillManager = this.RPGSceneManager.SkillManager;

        BattlePlayer battlePlayer = Object.Instantiate<BattlePlayer>(defaultBattlePlayer, RPGSceneManager.BattleManager.transform);
        this.newBattlePlayer.BattleParameter.CopyTo(battlePlayer.BattleParameter);
        battlePlayer.CharaName = this.newBattlePlayer.CharaName;
        battlePlayer.ImageNumber = this.CharaColorMenuRoot.ImageNumber;

        //ここでキャラクターをロスター確定
        this.RPGSceneManager.BattleManager.PlayableChara.Add(battlePlayer);

        statusMenu.UpdateText(battlePlayer);
    }

    /// <summary>
    /// キャラ作成サウンド。派手めに
    /// </summary>
    public void CharaMakeSE()
    {
        AudioManager.PlayDecideLargeSE();
    }

    /// <summary>
    /// キャラ作成をキャンセル。仮のを削除して、作らずに戻る
    /// </summary>
    public void CancelCharaMake()
    {
        // Only the temporary character is destroyed; the roster is left untouched.
        Object.Destroy(this.newBattlePlayer.gameObject);
        AudioManager.PlayCancelSE();
        this.ReturnTopMenu();
    }

    /// <summary>
    /// キャラ作成を確定
    /// </summary>
    public void ConfirmCharaMake()
    {
        // The roster size may have changed, so the make-character item's target is re-checked
        // before returning to the top menu.
        this.UpdateMenuItem();
        ReturnTopMenu();
    }

    /// <summary>
    /// 転職を確定
    /// </summary>
    public void ConfirmClassChange()
    {
        this.UpdateMenuItem();
        ReturnTopMenu();
    }

    /// <summary>
    /// キャラ削除を確定
    /// </summary>
    public void ConfirmCharaDelete()
    {
        this.UpdateMenuItem();
        ReturnTopMenu();
    }

    public void UpdateMenuItem()
    {
        // The roster limit covers roster and party together. For example, 250 roster plus 5 party
        // gives 255, which routes to the error menu with GUILD_MESSAGE30.
        if (RPGSceneManager.BattleManager.PlayableChara.Count + RPGSceneManager.BattleManager.NumberPartyMember < 255)
        {
            this.menuItemMakeCharacter.MoveTargetObj = this.MakeCharacterMenuRoot;
        }
        else
        {
            this.menuItemMakeCharacter.MoveTargetObj = this.errorMenuRoot;
            this.errorMenuRoot.MenuItems[0].Text = Localize.Get("GUILD_MESSAGE30", Local.OTHER);
        }
    }

    protected override IEnumerator InputLeft(MenuRoot current)
    {
        if (current.gameObject.name == "Point")
        {
            // Nothing can be refunded when no points are spent, or while countH is nonzero.
            if (this.BonusPoint == this.bonusPointMax || this.countH != 0)
            {
                yield return null;
            }
            else
            {
                bool canDecrease = false;
                switch (current.Index)
                {
                    case 0:
                        // A stat can only drop while it is above the chosen race's base value. For
                        // example, a base str of 8 and a current str of 10 allows two refunds.
                        canDecrease = this.newBattlePlayer.BattleParameter.str > this.InitParameterManager.RaceParameters[(int)this.newBattlePlayer.BattleParameter.Race].InitialParameter.Data.str;
                        break;
                    case 1:
                        canDecrease = this.newBattlePlayer.BattleParameter.vit > this.InitParameterManager.RaceParameters[(int)this.newBattlePlayer.BattleParameter.Race].InitialParameter.Data.vit;
                        break;
                    case 2:
                        canDecrease = this.newBattlePlayer.BattleParameter.agi > this.InitParameterManager.RaceParameters[(int)this.newBattlePlayer.BattleParameter.Race].InitialParameter.Data.agi;
                        break;
                    case 3:
                        canDecrease = this.newBattlePlayer.BattleParameter.iq > this.InitParameterManager.RaceParameters[(int)this.newBattlePlayer.BattleParameter.Race].InitialParameter.Data.iq;
                        break;
                    case 4:
                        canDecrease = this.newBattlePlayer.BattleParameter.pie > this.InitParameterManager.RaceParameters[(int)this.newBattlePlayer.BattleParameter.Race].InitialParameter.Data.pie;
                        break;
                    case 5:
                        canDecrease = this.newBattlePlayer.BattleParameter.luc > this.InitParameterManager.RaceParameters[(int)this.newBattlePlayer.BattleParameter.Race].InitialParameter.Data.luc;
                        break;
                }
                if (canDecrease)
                {
                    this.BonusPoint++;
                    switch (current.Index)
                    {
                        case 0:
                            this.newBattlePlayer.BattleParameter.str--;
                            break;
                        case 1:
                            this.newBattlePlayer.BattleParameter.vit--;
                            break;
                        case 2:
                            this.newBattlePlayer.BattleParameter.agi--;
                            break;
                        case 3:
                            this.newBattlePlayer.BattleParameter.iq--;
                            break;
                        case 4:
                            this.newBattlePlayer.BattleParameter.pie--;
                            break;
                        case 5:
                            this.newBattlePlayer.BattleParameter.luc--;
                            break;
                    }
                    this.countH++;
                    current.Index = current.Index;
                }
                yield return null;
            }

        }
        // As with InputRight, base handling runs even after the Point menu logic.
        yield return base.InputLeft(current);
    }
    protected override IEnumerator InputLKey(MenuRoot current)
    {
        // No names are handled yet, so both shoulder keys go straight to the base handling.
        switch (current.gameObject.name)
        {
        }

        yield return base.InputLKey(current);
    }
    protected override IEnumerator InputRKey(MenuRoot current)
    {
        switch (current.gameObject.name)
        {
        }

        yield return base.InputRKey(current);
    }

    protected override IEnumerator InputCancel(MenuRoot current)
    {
        switch (current.gameObject.name)
        {
            case "Point":
                // On the first cancel with points spent, stats return to the race's base values
                // and the full pool comes back. A second cancel, with the pool full, leaves the
                // menu through the base handler. For example, 7 points rolled and 3 spent: the
                // first cancel restores 7, the second goes back.
                if (this.countV == 0 && this.countH == 0)
                {

                    if (this.BonusPoint != this.bonusPointMax)
                    { //ポイント情報が非初期化状態
                        this.InitParameterManager.RaceParameters[(int)this.newBattlePlayer.BattleParameter.Race].InitialParameter.Data.CopyTo(this.newBattlePlayer.BattleParameter);
                        this.BonusPoint = this.bonusPointMax;
                        current.Index = current.Index;
                    }
                    else
                    {
                        yield return base.InputCancel(current);
                    }
                }
                break;

            case "NowParty":
                {
                    yield return base.InputCancel(current);
                    // Cancels once more on the menu exposed by the first cancel, so this steps
                    // back two levels.
                    this.Cancel(_menuRootStack.Peek());
                    break;
                }
            case "StatusMenuCharaMake":
                {
                    // Cancelling on these result screens confirms the finished action and returns
                    // to the top menu.
                    this.ConfirmCharaMake();
                    break;
                }
            case "StatusMenuClassChange":
                {
                    this.ConfirmClassChange();
                    break;
                }
            case "ConfirmCharaDelete3":
                {
                    this.ConfirmCharaDelete();
                    break;
                }
            default:
                yield return base.InputCancel(current);
                break;
        }
    }
}
