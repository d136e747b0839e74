/*
 * Base for scrolling inventory menus. UpdateItems builds ItemLists from BattleManager.Items, with
 * one entry per distinct item and its count, plus a closing back entry. UpdateMenuList copies the
 * visible window of that list into the fixed MenuItems rows, where row i shows ItemLists[i +
 * Scroll * column]. Reflesh runs build, display and scroll bar update in that order;
 * ChangeMenuRoot calls it, and scrolling reruns the display step. Subclasses choose entries
 * through ItemJudge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One list entry: an item with the number of copies in the inventory, or, with a null Item, a
/// text-only entry such as the back row.
/// </summary>
public class ItemList
{
    public string NameItem
    {
        get
        {
            if (Item == null)
                return LastText;

            return Item.NameItem;
        }
    }
    public int Num { get; set; }
    public Sprite Icon
    {
        get
        {
            return Item?.Icon;
        }
    }
    public Item Item { get; set; }
    public string LastText { get; set; }

    public ItemList(int num, Item item, string lastText = "")
    {
        this.Num = num;
        this.Item = item;
        this.LastText = lastText;
    }
}

/// <summary>
/// アイテム、魔法、装備メニューなどインベントリのメニューのベース
/// </summary>
public class ItemInventoryMenuRoot : MenuRoot
{
    /// <summary>
    /// スクロールが止まった時の処理
    /// </summary>
    /// <param name="value"></param>
    protected override void ScrollSet(int value)
    {
        base.ScrollSet(value);
        UpdateMenuList();
    }

    /// <summary>
    /// 最高スクロール数
    /// </summary>
    protected override int MaxScroll
    {
        get
        {
            if (ItemLists.Count > ActiveItemCount)
            {
                // Example: 10 entries, 8 visible rows and column 2 give (10 − 8 − 1) / 2 + 1 = 1
                // scroll step; 8 or fewer entries never scroll.
                return (ItemLists.Count - ActiveItemCount - 1) / column + 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// 出入力有効時
    /// </summary>
    public override void Reflesh()
    {
        UpdateItems();
        UpdateMenuList();
        ScrollBarUpdate();

        base.Reflesh();
    }

    /// <summary>
    /// アクティブ時
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        // Resolves the back row's text from its localization key each time the menu becomes
        // active.
        lastMenuItem = Localize.Get(lastMenuItemKey, Local.OTHER); ;
    }

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        Reflesh();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected virtual void ResetItem()
    {
        foreach (var item in MenuItems)
        {
            item.content = null;
            item.count = 1;
            item.gameObject.SetActive(true);
        }

        ItemLists.Clear();
    }

    [SerializeField]
    protected List<ItemKind> ItemKindList = new List<ItemKind>();
    protected List<ItemList> ItemLists = new List<ItemList>();
    protected List<Item> TempItems = new List<Item>();

    [SerializeField]
    protected string lastMenuItemKey = "MAINMENU_BACKMENU";
    [SerializeField]
    protected string lastMenuItem = "MAINMENU_BACKMENU";

    public Item CurrentSelectedItem
    {
        get
        {
            // Maps the cursor row to a list entry through the scroll offset; past the end, and on
            // the back entry, this yields null.
            if (_index + Scroll * column < ItemLists.Count)
            {
                return ItemLists[_index + Scroll * column].Item;
            }

            return null;
        }
    }

    /// <summary>
    /// アイテムの更新
    /// </summary>
    protected virtual void UpdateItems()
    {
        ResetItem();

        BattleManager battleManager = RPGSceneManager.BattleManager;

        var Items = battleManager.Items;

        int i = 0;

        // アイテム一覧を作成
        while (Items.Count > i)
        {
            if (ItemJudge(Items[i]))
            {
                // Entries compared with == collapse into one, with Num counting every occurrence;
                // three equal entries give one row with Num 3.
                if (!ItemLists.Any(x => x.Item == Items[i]))
                {
                    var item = new ItemList(Items.Where(x => x == Items[i]).Count(), Items[i], "");
                    ItemLists.Add(item);
                }
            }

            i++;
        }

        // MenuItemsの最後の要素を最後に持ってく
        var item2 = new ItemList(0, null, lastMenuItem);
        ItemLists.Add(item2);
    }

    /// <summary>
    /// アイテムをItemListに入れるかどうか判別する
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    protected virtual bool ItemJudge(Item item)
    {
        return ItemKindList.Contains(item.ItemKind);
    }

    /// <summary>
    /// MenuItemの表示を更新する
    /// </summary>
    protected virtual void UpdateMenuList()
    {
        for (int i = 0; i < MenuItems.Length; i++)
        {
            MenuItem menu = MenuItems[i];
            menu.gameObject.SetActive(true);
            if (ItemLists.Count > i + Scroll * column)
            {
                ItemList item = ItemLists[i + Scroll * column];
                menu.count = item.Num;
                menu.content = item.NameItem;

                // インデントでずらし
                menu.Text = "<indent=11>" + menu.content;
                // A count is shown only for 2 or more, so 0 (the back entry) and 1 show just the
                // name.
                if (menu.count != 0 && menu.count != 1)
                {
                    menu.Text += "<indent=95>:"
                   + menu.count.ToString();
                }
                menu.Icon.GetComponent<SpriteRenderer>().sprite = item.Icon;

            }
            else
            {
                // Rows past the end of the list are hidden.
                menu.gameObject.SetActive(false);
            }
        }

        //これ使ってるの知らないで修正するのやめて
        Index = Index;

    }
}
