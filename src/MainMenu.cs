/*
 * Runs the field main menu. Each confirm, cancel, left/right and shoulder-key press is routed by
 * the name of the current menu root's GameObject to formation swapping, item use, field magic or
 * switching the shown party member. A choice made on one menu is kept in a field for the next:
 * Formation1 stores formation1 before Formation2 swaps, ItemInventory stores decideItem and its
 * list before ItemTarget applies it, and MagicClass and MagicNumber store the spell before
 * FieldMagic casts it. UpdateParameters redraws the status displays after each change, and the
 * Party setter only settles on a filled party slot.
 */
using System.Collections;
using UnityEngine;
using TMPro;


public class MainMenu : Menu
{
    [SerializeField]
    private BattleImageController CharacterImage;
    public BattleImageController MagicImage;
    [SerializeField]
    private CharacterMenu[] CharacterMenu = new CharacterMenu[5];
    [SerializeField]
    private BattleStatusWindow MagicStatus;
    [SerializeField]
    private MagicMenuField MagicMenuField;
    /// <summary>
    /// This is the slot picked on Formation1; Formation2 swaps it with its own pick.
    /// </summary>
    private int formation1;
    private int formation2;
    private BattlePlayer tempBattlePlayer;
    /// <summary>
    /// This is the item picked on ItemInventory and later applied by ItemTarget. It is looked up by
    /// name, so it is the first inventory entry with that name.
    /// </summary>
    private Item decideItem;
    private ItemInventoryMenuRoot tempItemInventoryMenuRoot; //アイテム＞インベントリのメニュールート格納用
    private BattleMagicMenuRoot tempBattleMagicMenuRoot; //戦闘用マジックメニュールート格納用、UpdateParametersの処理用。

    [SerializeField]
    private AudioClip openSE;
    [SerializeField]
    private MenuRoot dummyMenuRoot;
    [SerializeField]
    private TextMeshProUGUI moneyText;
    [SerializeField]
    private TextMeshProUGUI timeText;
    [SerializeField]
    private MenuRoot saveRoot;
    [SerializeField]
    private MenuRoot chudanRoot;
    [SerializeField]
    private MenuRoot zenmetsuRoot;
    [SerializeField]
    private GameObject FormationObj;

    private int party;
    /// <summary>
    /// magicClass picks the spell list (0 mage, 1 priest, 2 hero, anything else mage), and
    /// magicNumber indexes into that list, as FieldMagic shows.
    /// </summary>
    private int magicClass;
    private int magicNumber;
    public int Party
    {
        get
        {
            return party;
        }
        // Moves to the nearest filled slot in the direction of travel, wrapping at both ends.
        // Travel is forward when the new value is not below the old one. Example with five slots,
        // party 4 and slots 0 and 1 empty: Party++ gives 5, which wraps to 0, then steps through 1
        // to 2. At least one slot must be filled for the loop to end.
        set
        {
            int current = party;
            int next = value;
            bool isNext = current <= next;
            if (next < 0)
            {
                next = RPGSceneManager.BattleManager.Party.Length - 1;
            }
            else if (next > RPGSceneManager.BattleManager.Party.Length - 1)
            {
                next = 0;
            }
            while (true)
            {
                if (RPGSceneManager.BattleManager.Party[next] != null)
                {
                    break;
                }
                if (isNext)
                {
                    next++;
                }
                else
                {
                    next--;
                }
                if (next < 0)
                {
                    next = RPGSceneManager.BattleManager.Party.Length - 1;
                }
                else if (next > RPGSceneManager.BattleManager.Party.Length - 1)
                {
                    next = 0;
                }
            }
            party = next;
        }
    }

    public void UseItem() //アイテムが使用されたらステータスを更新する処理
    {
        UpdateUI();
    }

    public override IEnumerator OpenMenuCo()
    {
        yield return base.OpenMenuCo();
    }


    public override void Open()
    {
        base.Open();
        AudioManager.PlaySE(openSE);
        // In a dungeon, the row four from the end is greyed and loses its target, while the next
        // two rows open chudanRoot and zenmetsuRoot. Outside a dungeon it is the reverse, and only
        // saveRoot is reachable. A null target makes DecideNext play the cancel sound instead of
        // opening anything. The last row is not touched.
        if (RPGSceneManager.InDungeon)
        {
            FirstMenuRoot.MenuItems[FirstMenuRoot.MenuItems.Length - 4].TextObj.color = new Color(117f / 255f, 117f / 255f, 117f / 255f);
            FirstMenuRoot.MenuItems[FirstMenuRoot.MenuItems.Length - 3].TextObj.color = Color.white;
            FirstMenuRoot.MenuItems[FirstMenuRoot.MenuItems.Length - 2].TextObj.color = Color.white;

            FirstMenuRoot.MenuItems[FirstMenuRoot.MenuItems.Length - 4].MoveTargetObj = null;
            FirstMenuRoot.MenuItems[FirstMenuRoot.MenuItems.Length - 3].MoveTargetObj = chudanRoot;
            FirstMenuRoot.MenuItems[FirstMenuRoot.MenuItems.Length - 2].MoveTargetObj = zenmetsuRoot;
        }
        else
        {
            FirstMenuRoot.MenuItems[FirstMenuRoot.MenuItems.Length - 4].TextObj.color = Color.white;
            FirstMenuRoot.MenuItems[FirstMenuRoot.MenuItems.Length - 3].TextObj.color = new Color(117f / 255f, 117f / 255f, 117f / 255f);
            FirstMenuRoot.MenuItems[FirstMenuRoot.MenuItems.Length - 2].TextObj.color = new Color(117f / 255f, 117f / 255f, 117f / 255f);

            FirstMenuRoot.MenuItems[FirstMenuRoot.MenuItems.Length - 4].MoveTargetObj = saveRoot;
            FirstMenuRoot.MenuItems[FirstMenuRoot.MenuItems.Length - 3].MoveTargetObj = null;
            FirstMenuRoot.MenuItems[FirstMenuRoot.MenuItems.Length - 2].MoveTargetObj = null;
        }
        // Assigning Party to itself runs the setter, which moves forward off a slot that has
        // become empty since the menu was last open.
        Party = Party;
        MagicStatus.InitializeStatus();
        UpdateUI();
        FormationObj.SetActive(false);
    }

    private void UpdateUI()
    {
        UpdateParameters();
    }

    /// <summary>
    /// After the name-specific handling, the base class opens the current row's MoveTargetObj only
    /// when one is set. Cases that finish their own work end with yield break to skip that step.
    /// </summary>
    protected override IEnumerator DecideNext(MenuRoot current)
    {
        string name = current.gameObject.name;
        switch (name)
        {
            case "FirstMenuGroup":
                //最後の項目は戻るため特に処理しない
                if (current.CurrentItem.MoveTargetObj == null)
                {
                    AudioManager.PlayCancelSE();
                }
                break;
            case "Formation1":
                // The root this row opens starts its cursor on the same slot. Choosing the same
                // member twice therefore reaches ChangeFormationCo with equal slots, which toggles
                // the front-three formation.
                formation1 = current.Index;
                current.CurrentItem.MoveTargetObj.Index = formation1;
                break;
            case "Formation2":
                formation2 = current.Index;
                // After the swap, the menu backs out of the top root and puts the cursor of the
                // root below on the second slot picked.
                yield return ChangeFormationCo(formation1, formation2);
                Cancel(_menuRootStack.Peek());
                _menuRootStack.Peek().Index = formation2;
                break;
            case "MainMenuPlayer":
                Party = current.Index;
                break;
            case "ItemInventory":

                //選択したアイテムをインベントリから特定
                int j = 0;
                Item item = null;
                // This is the same first-name-match lookup as in ItemMainMenu.UpdateMenuList.
                for (; RPGSceneManager.BattleManager.Items.Count > j; j++)
                {
                    item = RPGSceneManager.BattleManager.Items[j];
                    if (item.NameItem == current.MenuItems[current.Index].content)
                    {
                        break;
                    }
                }
                decideItem = item;
                tempItemInventoryMenuRoot = (ItemInventoryMenuRoot)current;

                // Items without magic, or with battle-only magic, only play the cancel sound.
                // ItemMainMenu gave them no target, so nothing opens afterwards.
                if (decideItem.Magic == null)
                {
                    AudioManager.PlayCancelSE();
                }
                else if (decideItem.Magic.Field == false)
                {
                    //使用できない
                    AudioManager.PlayCancelSE();
                }
                else if (current.CurrentItem.MoveTargetObj == null && RPGSceneManager.BattleManager.Items.Contains(decideItem))
                {
                    // A row with no target uses the item at once with target 0. FieldAction runs
                    // as a coroutine, and its last yielded value, read through mG.Current, is the
                    // success flag. One copy is removed and the list rebuilt only on success.
                    var mG = decideItem.Magic.FieldAction(RPGSceneManager, 0, 0);
                    Coroutine co = StartCoroutine(mG);
                    yield return co;
                    UpdateParameters();
                    if ((bool)mG.Current)
                    {
                        RPGSceneManager.BattleManager.Items.Remove(decideItem);
                        tempItemInventoryMenuRoot.Reflesh();
                        if (decideItem.Magic.IsCloseMenu == true)
                        {
                            Close();
                        }
                    }
                    else
                    {
                        AudioManager.PlayCancelSE();
                    }
                    // The rebuilt list's current row may be another item: no step into its submenu.
                    yield break;
                }
                break;
            case "ItemTarget":
                int targetNum = current.Index; //Index番号がプレイヤーの位置になる

                //使用するアイテムがインベントリにあるか確認、これをしないとマジックが二回発動してしまう。
                if (RPGSceneManager.BattleManager.Items.Contains(decideItem))
                {
                    // The member is the cursor row. The target list plays InActive while the magic
                    // runs and Active once it ends.
                    var mG = decideItem.Magic.FieldAction(RPGSceneManager, 0, targetNum);
                    Coroutine co = StartCoroutine(mG);
                    current.StartAnime("InActive");
                    yield return co;
                    current.StartAnime("Active");

                    UpdateParameters();

                    //マジック成功判定
                    if ((bool)mG.Current)
                    {
                        // List.Remove drops only the first matching copy. If more of the same item
                        // remain, the cursor stays on the target list for another use.
                        RPGSceneManager.BattleManager.Items.Remove(decideItem);

                        //暗転の場合はそこでメニューを終了する。　
                        if (decideItem.Magic.IsCloseMenu == true)
                        {
                            //現在は暗転のみが対象
                            Close();
                        }
                        //回復アイテムを使用し終わってインベントリにアイテムがなくなったら戻る。
                        else if (RPGSceneManager.BattleManager.Items.Contains(decideItem) == false)
                        {
                            //キャンセルによるアイテム使用を防ぐためにアイテムを使い切ったらInputからやり直し
                            tempItemInventoryMenuRoot.Reflesh();
                            tempItemInventoryMenuRoot.ColorOff();
                            Cancel(current);

                            //キャンセルによるアイテム適応を防ぐために数秒キャンセル入力を無効化する
                            float time = 0.25f;
                            // The wait ends only after 0.25 seconds pass with no confirm press,
                            // and each press restarts it. For example, a press at 0.1 s pushes the
                            // end out to 0.35 s.
                            while(true)
                            {
                                if(PlayerInputManager.DecideTriggered)
                                {
                                    time = 0.25f;
                                }
                                time -= Time.deltaTime;
                                if(time <= 0)
                                {
                                    break;
                                }
                                yield return null;
                            }
                        }
                    }
                    else
                    {
                        AudioManager.PlayCancelSE();
                    }
                }
                // This runs on every path that reaches the end of ItemTarget, including a failed
                // or skipped use, so the inventory list is redrawn from the items left.
                tempItemInventoryMenuRoot.Reflesh();
                tempItemInventoryMenuRoot.ColorOff();
                break;
            case "MagicClass":
                magicClass = current.Index;
                break;
            case "MagicNumber":
                tempBattleMagicMenuRoot = (BattleMagicMenuRoot)current;
                magicNumber = current.Index;
                // A spell with no target row is cast at once with target -1, and yield break keeps
                // base.DecideNext from opening anything.
                if (current.CurrentItem.MoveTargetObj == null)
                {
                    yield return FieldMagic(-1);
                    yield break;
                }
                break;
            case "MagicTarget":
                int target = current.Index;
                yield return FieldMagic(target);
                break;
            default:
                break;
        }
        if (current.CurrentItem.MoveTargetObj != null)
        {
            yield return base.DecideNext(current);
        }
        yield return null;
    }

    private IEnumerator ChangeFormationCo(int changing, int changed)
    {
        // Input stays off for the whole change. Equal slots flip FormationFrontThree with no
        // delay. Different slots swap the two BattlePlayer entries and hide both slots' image and
        // status panels for 0.3 seconds. Status, panels and parameters are then rebuilt for the
        // new order.
        PlayerInputManager.IsInputEnable = false;
        AudioManager.PlayDecideLargeSE();
        if (changing == changed)
        {
            RPGSceneManager.BattleManager.FormationFrontThree = !RPGSceneManager.BattleManager.FormationFrontThree;
        }
        else
        {
            tempBattlePlayer = RPGSceneManager.BattleManager.Party[changing];
            RPGSceneManager.BattleManager.Party[changing] = RPGSceneManager.BattleManager.Party[changed];
            RPGSceneManager.BattleManager.Party[changed] = tempBattlePlayer;
            CharacterImage.battlePlayerImages[changing].gameObject.SetActive(false);
            CharacterImage.battlePlayerImages[changed].gameObject.SetActive(false);
            CharacterMenu[changing].gameObject.SetActive(false);
            CharacterMenu[changed].gameObject.SetActive(false);
            yield return new WaitForSeconds(0.3f);
        }
        MagicStatus.InitializeStatus();
        CharacterImage.battlePlayerImages[changing].gameObject.SetActive(true);
        CharacterImage.battlePlayerImages[changed].gameObject.SetActive(true);
        CharacterMenu[changing].gameObject.SetActive(true);
        CharacterMenu[changed].gameObject.SetActive(true);
        UpdateParameters();
        PlayerInputManager.IsInputEnable = true;
        yield return null;
    }

    private IEnumerator FieldMagic(int target)
    {
        // The menu moves onto dummyMenuRoot while the spell runs. The Cancel at the end leaves it
        // again, unless the spell closed the menu.
        NextMenuRoot(CurrentMenuObj, dummyMenuRoot);
        var bm = RPGSceneManager.BattleManager;
        var mm = RPGSceneManager.MagicManager;
        // Spells come in groups of three per MP level, so magicNumber 7 uses MP[2] and magicNumber
        // 2 uses MP[0].
        int magicLevel = magicNumber / 3;
        Magic[] listMagic = mm.MageMagic;
        switch (magicClass)
        {
            case 0: listMagic = mm.MageMagic; break;
            case 1: listMagic = mm.PriestMagic; break;
            case 2: listMagic = mm.HeroMagic; break;
            default: listMagic = mm.MageMagic; break;
        }
        // A level counter of 0 blocks casting. Success is the last value FieldAction yields, and
        // only a success costs one charge and redraws the spell list.
        if (bm.Party[Party].BattleParameter.MP[magicLevel] != 0)
        {
            var mG = listMagic[magicNumber].FieldAction(RPGSceneManager, Party, target);
            Coroutine co = StartCoroutine(mG);
            yield return co;
            bool magicSuccess = (bool)mG.Current;
            Debug.Log("magic");
            if (magicSuccess)
            {
                //@ここでMPの処理を入れる
                bm.Party[Party].BattleParameter.MP[magicLevel]--;
                UpdateParameters();
                tempBattleMagicMenuRoot.MagicReflesh();

                // Menu-closing spells flash the screen first and skip the final Cancel.
                if (listMagic[magicNumber].IsCloseMenu == true)
                {
                    yield return RPGSceneManager.Flash.FlashMagic(new Color(), null, true);
                    Close();
                    yield break;
                }
            }
            else
            {
                AudioManager.PlayCancelSE();
            }
        }
        else
        {
            AudioManager.PlayCancelSE();
        }
        Cancel(CurrentMenuObj);
    }

    protected override void ChangeMenuItem(MenuRoot menuRoot)
    {
        base.ChangeMenuItem(menuRoot);
    }

    protected override IEnumerator InputCancel(MenuRoot current)
    {
        // Cancelling from SkillKeisho backs out two levels: the base cancel, then one more root
        // off the stack.
        if (current.gameObject.name == "SkillKeisho")
        {
            yield return base.InputCancel(current);
            Cancel(_menuRootStack.Peek());
            yield break;
        }

        yield return base.InputCancel(current);
    }

    protected override IEnumerator InputRight(MenuRoot current)
    {
        switch (current.gameObject.name)
        {
            // Left or right on either formation list flips the front-three formation instead of
            // moving, only while countH is 0, which it then bumps. Formation2 also backs out to
            // the root below and sets its cursor to formation2.
            case "Formation1":
                if (countH == 0)
                {
                    yield return ChangeFormationCo(formation1, formation1);
                    countH++;
                }
                yield return null;
                break;
            case "Formation2":
                if (countH == 0)
                {
                    yield return ChangeFormationCo(formation1, formation1);
                    countH++;
                    Cancel(_menuRootStack.Peek());
                    _menuRootStack.Peek().Index = formation2;
                }
                yield return null;
                break;
            case "SkillKeisho":
                // Right on SkillKeisho acts as a cancel but plays the decide sound.
                yield return base.InputCancel(current);
                DecideSE();
                yield break;
            default:
                yield return base.InputRight(current);
                break;
        }
    }

    protected override IEnumerator InputLeft(MenuRoot current)
    {
        switch (current.gameObject.name)
        {
            case "Formation1":
                if (countH == 0)
                {
                    yield return ChangeFormationCo(formation1, formation1);
                    countH++;
                }
                yield return null;
                break;
            case "Formation2":
                if (countH == 0)
                {
                    yield return ChangeFormationCo(formation1, formation1);
                    countH++;
                    Cancel(_menuRootStack.Peek());
                    _menuRootStack.Peek().Index = formation2;
                }
                yield return null;
                break;
            case "Skill":
                // Left on Skill pushes the root given by MenuRootSkill.NextMenuRoot straight onto
                // the stack, then hides Skill and turns off its colour.
                _menuRootStack.Push((MenuRoot)((MenuRootSkill)current).NextMenuRoot);
                ChangeMenuItem(_menuRootStack.Peek());
                current.StartAnime("Hidden");
                current.ColorOff();
                DecideSE();
                yield break;
            default:
                yield return base.InputLeft(current);
                break;
        }
    }

    protected override IEnumerator InputLKey(MenuRoot current)
    {
        switch (current.gameObject.name)
        {
            // On the magic lists, L steps to the previous filled party slot and redraws for that
            // member, only while countH is 0. The base handler still runs afterwards for every
            // root. On MagicNumber the spell list is rebuilt before the parameters are redrawn.
            case "MagicClass":
                if (countH == 0)
                {
                    Party--;
                    current.Index = current.Index;
                    UpdateParameters();
                    ChangeMenuItem(current);
                    countH++;
                    DecideSE();
                }
                break;
            case "MagicNumber":
                if (countH == 0)
                {
                    Party--;
                    current.Index = current.Index;
                    ((BattleMagicMenuRoot)current).MagicReflesh();
                    UpdateParameters();
                    ChangeMenuItem(current);
                    countH++;
                    DecideSE();
                }
                break;
            case "Equipment":
                break;
            default:
                break;
        }
        yield return base.InputLKey(current);
    }

    protected override IEnumerator InputRKey(MenuRoot current)
    {
        // This mirrors InputLKey, moving forward through the party instead.
        switch (current.gameObject.name)
        {
            case "MagicClass":
                if (countH == 0)
                {
                    Party++;
                    current.Index = current.Index;
                    UpdateParameters();
                    ChangeMenuItem(current);
                    countH++;
                    DecideSE();
                }
                break;
            case "MagicNumber":
                if (countH == 0)
                {
                    Party++;
                    current.Index = current.Index;
                    ((BattleMagicMenuRoot)current).MagicReflesh();
                    UpdateParameters();
                    ChangeMenuItem(current);
                    countH++;
                    DecideSE();
                }
                break;
            case "Equipment":
                break;
            default:
                break;
        }
        yield return base.InputRKey(current);
    }

    /// <summary>
    /// Redraws the displays that depend on party, inventory, money and play time. It is called
    /// after item use, magic, formation changes and party switching, and through UseItem.
    /// </summary>
    public void UpdateParameters()
    {
        CharacterImage.Reflesh(1);
        MagicImage.Reflesh(1);
        MagicStatus.UpdateStatus();
        MagicMenuField.Reflesh();
        //シーン移動でTime.time,TimeCounterがリセットされるのでここで表示
        moneyText.text = StringWidthConverter.ConvertToFullWidth(RPGSceneManager.BattleManager.Money.ToString() + "G");
        timeText.text = Localize.Get("MAINMENU_TIME", Local.OTHER) + "\r\n" + GameManager.TimeCounter2Text(GameManager.TimeCounter);

        // This is set only once a MagicNumber list has been confirmed; before that there is no
        // spell list to refresh.
        if (tempBattleMagicMenuRoot != null)
        {
            tempBattleMagicMenuRoot.MagicReflesh();
        }

        //なかなかいい方法が思いつかないから総なめ更新
        for (int j = 0; j < RPGSceneManager.BattleManager.Party.Length; j++)
        {
            // CharacterMenu holds one panel per party slot, so Party.Length must not exceed its
            // length.
            CharacterMenu[j].UpdateText(RPGSceneManager.BattleManager.Party[j]);
        }

        if (RPGSceneManager.BattleManager.FormationFrontThree == true)
        {
            // FormationObj is mirrored horizontally (x scale -1) when FormationFrontThree is
            // false.
            FormationObj.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            FormationObj.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    /// <summary>
    /// Orders items by ascending ItemNumber; the subtraction gives the sign that Sort needs.
    /// </summary>
    readonly System.Comparison<Item> compare = (Item a, Item b) =>
    {
        return a.ItemNumber - b.ItemNumber;
    };

    //アイテムインベントリ内容一致ソートメソッド
    public void ItemReflesh()
    {
        AudioManager.PlayDecideLargeSE();
        // List.Sort is not stable, so items with equal ItemNumber may change places.
        RPGSceneManager.BattleManager.Items.Sort(compare);
    }
}
