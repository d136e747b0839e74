/*
 * Runs the temple service menu. The player picks a service type, picks a party or roster member
 * who needs it, confirms the price and pays. UpdateStatus sorts the party and the PlayableChara
 * roster into four lists by Condition, and PlayerList exposes the list matching TempleType to the
 * selection menu. ConfirmCure must run before Cure because it sets cureMoney, which Cure charges
 * and the messages show. Cure checks the item and the gold, then applies the effect. CureCo then
 * plays the jingle, waits, and refreshes the lists and counters.
 */
using System.Collections.Generic;
using System.Collections;
using TMPro;
using UnityEngine;
using System.Linq;

public class Temple : Menu {

    public TempleType TempleType;

    [SerializeField] private Item itemInochinoTama;
    [SerializeField] private TextMeshProUGUI inochinoTamaText;
    [SerializeField] private TextMeshProUGUI moneyText;

    /// <summary>
    /// Rebuilt from scratch on each UpdateStatus call; SetList switches on a single Condition, so
    /// one call files a character in at most one list.
    /// </summary>
    public List<BattlePlayer> PlayerDeadList = new List<BattlePlayer>();
    public List<BattlePlayer> PlayerPoisonedList = new List<BattlePlayer>();
    public List<BattlePlayer> PlayerStonedList = new List<BattlePlayer>();
    public List<BattlePlayer> PlayerCursedList = new List<BattlePlayer>();
    public TextMeshKeyIcon Message;
    /// <summary>
    /// TempleReborn sets this as its cursor moves; ConfirmCure, Cure and the messages all act on
    /// it.
    /// </summary>
    public BattlePlayer TargetPlayer;

    public int Money {
        get => RPGSceneManager.BattleManager.Money;
        set => RPGSceneManager.BattleManager.Money = value;
    }

    /// <summary>
    /// Set by ConfirmCure and charged by Cure; it keeps its last value until ConfirmCure runs
    /// again.
    /// </summary>
    int cureMoney;
    /// <summary>
    /// E.g. a cureMoney of 250 becomes "250G" passed through ConvertToFullWidth.
    /// </summary>
    string CureMoneyText => StringWidthConverter.ConvertToFullWidth(cureMoney.ToString() + "G");
    [SerializeField] AudioClip cureME;
    /// <summary>
    /// Picks the list for the chosen service; a TempleType not listed here gives null.
    /// </summary>
    public List<BattlePlayer> PlayerList => TempleType switch
    {
        TempleType.Dead => PlayerDeadList,
        TempleType.Poisoned => PlayerPoisonedList,
        TempleType.Stoned => PlayerStonedList,
        TempleType.Cursed => PlayerCursedList,
        _ => null,
    };
    public override void Open() {
        // Lists and counters are rebuilt before the base Open runs.
        UpdateStatus();
        base.Open();
    }

    protected override void ChangeMenuItem(MenuRoot menuRoot) {
        base.ChangeMenuItem(menuRoot);

        // Coming back to the first menu root resets the greeting message.
        if (menuRoot == FirstMenuRoot) {
            Message.text = Localize.Get("TEMPLE_MESSAGE6", Local.OTHER); ;
        }
    }

    public void UpdateStatus() {
        PlayerDeadList.Clear();
        PlayerPoisonedList.Clear();
        PlayerStonedList.Clear();
        PlayerCursedList.Clear();
        // The party is scanned first, then the PlayableChara roster; SetList does not check for
        // duplicates, so a character found in both is added twice.
        for (var i = 0; i < RPGSceneManager.BattleManager.Party.Length; i++) {
            SetList(RPGSceneManager.BattleManager.Party[i]);
        }

        for (var i = 0; i < RPGSceneManager.BattleManager.PlayableChara.Count; i++) {
            SetList(RPGSceneManager.BattleManager.PlayableChara[i]);
        }

        moneyText.text = StringWidthConverter.ConvertToFullWidth(Money.ToString() + "G");
        // Counts the inventory entries equal to itemInochinoTama; e.g. three copies show the item
        // name, a colon and 3 in full width.
        inochinoTamaText.text = itemInochinoTama.NameItem + ":" + StringWidthConverter.ConvertToFullWidth(RPGSceneManager.BattleManager.Items.Count(i => i == itemInochinoTama).ToString());
    }

    private void SetList(BattlePlayer battlePlayer) {
        // Empty party slots are null and go in no list.
        if (battlePlayer == null) {
            return;
        }

        switch (battlePlayer.BattleParameter.Condition) {
            case Condition.し:
                PlayerDeadList.Add(battlePlayer);
                break;

            case Condition.どく:
                PlayerPoisonedList.Add(battlePlayer);
                break;

            case Condition.せきか:
                PlayerStonedList.Add(battlePlayer);
                break;

            case Condition.のろい:
                PlayerCursedList.Add(battlePlayer);
                break;

            // These conditions, like any not listed, go in no list.
            case Condition.ちんもく:
            case Condition.くらやみ:
                break;
        }
    }

    public void ConfirmCure()
    {
        switch (TempleType) {
            case TempleType.Dead:
                // The price is the smaller of 100×level and 10×level²: level 5 gives min(500, 250)
                // = 250, level 10 gives 1000 either way, and level 20 gives min(2000, 4000) =
                // 2000.
                cureMoney = Mathf.Min(TargetPlayer.BattleParameter.Level * 100, TargetPlayer.BattleParameter.Level * TargetPlayer.BattleParameter.Level * 10);
                Message.text = Localize.Get("TEMPLE_MESSAGE7", Local.OTHER).Replace("{name}", TargetPlayer.CharaName).Replace("{money}", CureMoneyText).Replace("{item}", itemInochinoTama.NameItem);
                break;

            case TempleType.Poisoned:
                cureMoney = 30;
                Message.text = Localize.Get("TEMPLE_MESSAGE8", Local.OTHER).Replace("{name}", TargetPlayer.CharaName).Replace("{money}", CureMoneyText).Replace("{item}", itemInochinoTama.NameItem);
                break;

            case TempleType.Stoned:
                // Uses the same level-based formula as revival.
                cureMoney = Mathf.Min(TargetPlayer.BattleParameter.Level * 100, TargetPlayer.BattleParameter.Level * TargetPlayer.BattleParameter.Level * 10);
                Message.text = Localize.Get("TEMPLE_MESSAGE9", Local.OTHER).Replace("{name}", TargetPlayer.CharaName).Replace("{money}", CureMoneyText).Replace("{item}", itemInochinoTama.NameItem);
                break;

            case TempleType.Cursed:
                if (TargetPlayer.BattleParameter.CursedEquip == null) {
                    cureMoney = 10;
                }
                else {
                    // The price is the cursed equipment's Money plus 10, e.g. 250 becomes 260;
                    // with no cursed equipment it is 10.
                    cureMoney = TargetPlayer.BattleParameter.CursedEquip.Money + 10;
                }
                Message.text = Localize.Get("TEMPLE_MESSAGE10", Local.OTHER).Replace("{name}", TargetPlayer.CharaName).Replace("{money}", CureMoneyText).Replace("{item}", itemInochinoTama.NameItem);
                break;

            default:
                break;
        }
    }

    public void Cure() {
        // Revival also needs an itemInochinoTama in the inventory; this is checked before the
        // gold, so its message wins when both are lacking.
        if (TempleType == TempleType.Dead && !RPGSceneManager.BattleManager.Items.Contains(itemInochinoTama)) {
            Message.text = Localize.Get("TEMPLE_MESSAGE11", Local.OTHER).Replace("{name}", TargetPlayer.CharaName).Replace("{money}", CureMoneyText).Replace("{item}", itemInochinoTama.NameItem);
            return;
        }

        if (RPGSceneManager.BattleManager.Money < cureMoney) {
            Message.text = Localize.Get("TEMPLE_MESSAGE12", Local.OTHER);
            return;
        }

        // Gold, and for revival the item, are taken only after both checks pass.
        RPGSceneManager.BattleManager.Money -= cureMoney;
        if (TempleType == TempleType.Dead) {
            // List.Remove drops only the first matching entry, so exactly one item is used.
            RPGSceneManager.BattleManager.Items.Remove(itemInochinoTama);
        }

        switch (TempleType) {
            case TempleType.Dead:
                TargetPlayer.BattleParameter.HP = TargetPlayer.BattleParameter.MaxHP;
                // A revived character who still has a CursedItem comes back cursed instead of
                // normal.
                if (TargetPlayer.BattleParameter.CursedItem == default) {
                    TargetPlayer.BattleParameter.Condition = Condition.ふつう;
                }
                else {
                    TargetPlayer.BattleParameter.Condition = Condition.のろい;
                }
                break;

            case TempleType.Poisoned:
                TargetPlayer.BattleParameter.Condition = Condition.ふつう;
                break;

            case TempleType.Stoned:
                TargetPlayer.BattleParameter.Condition = Condition.ふつう;
                break;

            case TempleType.Cursed:
                // Curse removal is handed to the character's CureCurse.
                TargetPlayer.CureCurse();
                break;

            default:
                break;
        }

        // The condition has already changed by this point; the coroutine only presents the result
        // and refreshes the lists.
        StartCoroutine(CureCo());
    }

    private IEnumerator CureCo() {
        Message.text = Message.text = Localize.Get("TEMPLE_MESSAGE13", Local.OTHER);
        // Menu input stays off until the coroutine finishes.
        IsEnableInput = false;
        AudioManager.PauseBbm();
        AudioManager.PlayOneSE(cureME);

        var time = 0f;
        var isTimeout = false;
        // Waits for a decide press or 7.5 seconds of frame time, whichever comes first; yielding
        // before the first check means a press in the frame that started Cure is not read.
        do {
            yield return null;
            time += Time.deltaTime;
            if (time >= 7.5f)
            {
                yield return null;
                isTimeout = true;
                break;
            }
        } while (!PlayerInputManager.DecideTriggered);
        // Only an early press calls DestroySE and waits one extra frame; after a timeout neither
        // happens.
        if (!isTimeout) {
            AudioManager.DestroySE();
            yield return null;
        }

        AudioManager.ResumeBgm();
        // Re-sorting moves the cured character out of its list and updates the gold and item
        // counters.
        UpdateStatus();
        Message.text = Localize.Get("TEMPLE_MESSAGE14", Local.OTHER).Replace("{name}", TargetPlayer.CharaName).Replace("{money}", CureMoneyText).Replace("{item}", itemInochinoTama.NameItem);
        IsEnableInput = true;
    }

    /// <summary>
    /// After CancelMulti(2), reruns the setter for the current TempleType so its prompt and decide
    /// sound play again.
    /// </summary>
    public void ReturnTempleMenu() {
        CancelMulti(2);
        switch (TempleType) {
            case TempleType.Dead:
                SetTempleTypeDead();
                break;

            case TempleType.Poisoned:
                SetTempleTypePoisoned();
                break;

            case TempleType.Stoned:
                SetTempleTypeStoned();
                break;

            case TempleType.Cursed:
                SetTempleTypeCursed();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each setter picks the service that PlayerList and ConfirmCure switch on, plays the decide
    /// sound and shows that service's prompt.
    /// </summary>
    public void SetTempleTypeDead() {
        TempleType = TempleType.Dead;
        AudioManager.PlayDecideSE();
        Message.text = Localize.Get("TEMPLE_MESSAGE15", Local.OTHER);
    }

    public void SetTempleTypePoisoned() {
        TempleType = TempleType.Poisoned;
        AudioManager.PlayDecideSE();
        Message.text = Localize.Get("TEMPLE_MESSAGE16", Local.OTHER);
    }

    public void SetTempleTypeStoned() {
        TempleType = TempleType.Stoned;
        AudioManager.PlayDecideSE();
        Message.text = Localize.Get("TEMPLE_MESSAGE17", Local.OTHER);
    }

    public void SetTempleTypeCursed() {
        TempleType = TempleType.Cursed;
        AudioManager.PlayDecideSE();
        Message.text = Localize.Get("TEMPLE_MESSAGE18", Local.OTHER);
    }
}
