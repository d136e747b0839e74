/*
 * Builds the town's shop, temple and library as trees of menu roots and rows, filling each
 * component's fields by name and linking each row to the root it opens or the handler it calls.
 * Each builder first creates its top object, then its roots, then the top menu's rows, then fills
 * the roots, and sets the facility's own fields last. By then every object named in a Fields call
 * already exists. The shop's buy and sell lists share one quantity dialog and one error root
 * through ShopListFields. The library's lists get no more rows than their catalogues hold.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using K = MenuItem.Kind;

/// <summary>The town's facilities: the shop, the temple and the library menus.</summary>
public static partial class Scenes
{
    /// <summary>
    /// Gives a list its scroll bar: a frame, a front rectangle and up and down icons, all children
    /// of the bar and assigned by field name. The shop lists, the library lists, the equipment
    /// lists and every roster attach one under their own root.
    /// </summary>
    static ScrollBar ScrollBar(GameObject parent)
    {
        var bar = Ui.Add<ScrollBar>("ScrollBar", parent, false);
        var go = bar.gameObject;
        Ui.Fields(bar, "rectTransform", Ui.Add<RectTransform>("Frame", go), "rectTransformFront", Ui.Add<RectTransform>("Front", go),
            "iconUp", Ui.Add<RectTransform>("IconUp", go), "iconDown", Ui.Add<RectTransform>("IconDown", go));
        return bar;
    }

    /// <summary>The party's images beside a shop list, showing who can equip the item.</summary>
    static void ShopListFields(ShopItemsMenuRoot root, Shop shop, ShopItemNumberMenuRoot number, MenuRoot error)
    {
        var go = root.gameObject;
        // Five slots, one per party image; each image gets its own icon and text child, so the
        // three arrays stay index-aligned.
        var images = new BattlePlayerImage[5];
        var icons = new SpriteRenderer[5];
        var texts = new TextMeshProUGUI[5];
        var party = Ui.Obj("Party", go);
        for (int i = 0; i < 5; i++)
        {
            images[i] = PlayerImage("Player" + (i + 1), party);
            icons[i] = Ui.Add<SpriteRenderer>("Icon", images[i].gameObject);
            texts[i] = Ui.Text("IconText", images[i].gameObject);
        }
        // Here iconUp and iconDown are blank sprites, while the quantity dialog gets objects for
        // the same names; the scroll bar is a child of this list root.
        Ui.Fields(root, "Shop", shop, "description", Ui.Text("Description", go), "playerImages", images, "spriteRenderers", icons,
            "iconTexts", texts, "iconUp", Data.Blank(), "iconDown", Data.Blank(), "numberMenuRoot", number, "errorMessage", error,
            "scrollBar", ScrollBar(go));
        // Six list rows, each an icon row that also carries a money text and a stock text.
        for (int i = 0; i < 6; i++)
        {
            var item = IconRow<BuyMenuItem>(root);
            Ui.Fields(item, "textMoney", Ui.Text("Money", item.gameObject), "textStock", Ui.Text("Stock", item.gameObject));
        }
    }

    /// <summary>
    /// Builds the shop: a top menu whose rows fill the buy list or open the sell list, the two
    /// lists, a shared quantity dialog and an error root, and finally the default stock.
    /// </summary>
    static Shop Shop(GameObject parent, RPGSceneManager scene, ItemListManager itemList)
    {
        var shop = Ui.Add<Shop>("Shop", parent, false);
        var go = shop.gameObject;
        var money = Ui.Text("MoneyText", go);
        var message = KeyGuide("Message", go);
        var first = Ui.Root<MenuRoot>("ShopMenuGroup", go, shop, scene);
        var buy = Ui.Root<BuyMenuRoot>("Buy", go, shop, scene);
        var sell = Ui.Root<SellMenuRoot>("Sell", go, shop, scene);
        var number = Ui.Root<ShopItemNumberMenuRoot>("Number", go, shop, scene);
        // A one-row message root with empty text; the lists and the shop keep it for a refused
        // action.
        var error = Message("ShopError", go, shop, scene, "");

        // These three rows open the same buy root and differ only in the handler they call before
        // opening it.
        Ui.Item(first, "Weapons", K.EventAndNext, buy, buy.SetWeapon);
        Ui.Item(first, "Armour", K.EventAndNext, buy, buy.SetProtection);
        Ui.Item(first, "Items", K.EventAndNext, buy, buy.SetNormalItem);
        Ui.Item(first, "Sell", K.EventAndNext, sell, sell.SetSell);
        Ui.Item(first, "Leave", K.BackMenu);

        // Buy and sell get the same party layout, the same quantity dialog and the same error
        // root, so both lead to one number menu.
        ShopListFields(buy, shop, number, error);
        // Only the buy list gets itemKinds, a sub frame and a key icon; its kinds start as normal
        // items alone.
        Ui.Fields(buy, "itemKinds", new List<ItemKind> { ItemKind.Item }, "subFrame", Ui.Obj("SubFrame", buy.gameObject), "keyIcon", Ui.Obj("KeyIcon", buy.gameObject));
        ShopListFields(sell, shop, number, error);

        var n = number.gameObject;
        Ui.Fields(number, "Shop", shop, "itemName", Ui.Text("ItemName", n), "moneyText", Ui.Text("Money", n), "numText", Ui.Text("Num", n),
            "itemIcon", Ui.Add<SpriteRenderer>("ItemIcon", n), "iconUp", Ui.Obj("IconUp", n), "iconDown", Ui.Obj("IconDown", n),
            "stockNumText", Ui.Text("Stock", n));
        // The quantity dialog has a single OK row with no target; deciding calls DecideEvent.
        Ui.Item(number, "OK", K.Event, null, number.DecideEvent);

        // ShopItemsDefault holds twelve items from Data, in this order.
        Ui.Fields(shop, "rpgSceneManager", scene, "FirstMenuRoot", first, "ItemListManager", itemList, "moneyText", money,
            "Message", message, "errorMessage", error,
            "ShopItemsDefault", new List<Item> { Data.Herb, Data.Torch, Data.MapScroll, Data.Sword, Data.Rod, Data.Katana, Data.BraveItem,
                Data.Incense, Data.Book, Data.Armour, Data.WoodShield, Data.Cap });
        return shop;
    }

    /// <summary>
    /// Builds the temple: four top rows each set a cure type and open the same member list. The
    /// list leads to a yes/no confirmation, then to a result root whose OK returns to the temple
    /// menu.
    /// </summary>
    static Temple Temple(GameObject parent, RPGSceneManager scene)
    {
        var temple = Ui.Add<Temple>("Temple", parent, false);
        var go = temple.gameObject;
        var message = KeyGuide("Message", go);
        var first = Ui.Root<MenuRoot>("TempleMenuGroup", go, temple, scene);
        var list = Ui.Root<TempleReborn>("TempleReborn", go, temple, scene);
        var confirm = Ui.Root<ConfirmCureCondition>("ConfirmCureCondition", go, temple, scene);
        var cured = Ui.Root<CureMenuRoot>("Cure", go, temple, scene);
        var error = Message("TempleError", go, temple, scene, "");

        Ui.Item(first, "TEMPLE_MENU_REVIVE", K.EventAndNext, list, temple.SetTempleTypeDead);
        Ui.Item(first, "TEMPLE_MENU_POISON", K.EventAndNext, list, temple.SetTempleTypePoisoned);
        Ui.Item(first, "TEMPLE_MENU_STONE", K.EventAndNext, list, temple.SetTempleTypeStoned);
        Ui.Item(first, "TEMPLE_MENU_CURSE", K.EventAndNext, list, temple.SetTempleTypeCursed);
        Ui.Item(first, "Leave", K.BackMenu);

        // A six-row roster whose rows open the next menu, with the temple error root for members
        // who are refused.
        Roster(list, error, K.NextMenu);
        Ui.Fields(list, "Temple", temple, "NextMenu", confirm);
        confirm.Temple = temple;
        // Yes runs Cure and then opens the result root; No is an Event row with no target.
        Ui.Item(confirm, "TEMPLE_MENU_YES", K.EventAndNext, cured, temple.Cure);
        Ui.Item(confirm, "TEMPLE_MENU_NO", K.Event, null, temple.InputCancelKey);   // as cancel: the top menu and its header
        cured.Temple = temple;
        Ui.Item(cured, "OK", K.Event, null, temple.ReturnTempleMenu);

        // Besides the menus, the temple holds the InochinoTama item, a text for it and the money
        // text.
        Ui.Fields(temple, "rpgSceneManager", scene, "FirstMenuRoot", first, "itemInochinoTama", Data.InochinoTama,
            "inochinoTamaText", Ui.Text("InochinoTama", go), "moneyText", Ui.Text("MoneyText", go), "Message", message);
        return temple;
    }

    /// <summary>
    /// Builds the library: a top menu opening a monster catalogue, an item catalogue and a logbook,
    /// each list sized to its content.
    /// </summary>
    static Library Library(GameObject parent, RPGSceneManager scene, MonsterIndex monsters, ItemIndex items)
    {
        var library = Ui.Add<Library>("Library", parent, false);
        var go = library.gameObject;
        var message = KeyGuide("Message", go);
        var first = Ui.Root<MenuRoot>("LibraryMenuGroup", go, library, scene);
        var monsterRoot = Ui.Root<MonsterIndexMenuRoot>("MonsterIndex", go, library, scene);
        var itemRoot = Ui.Root<ItemIndexMenuRoot>("ItemIndex", go, library, scene);
        var logbook = Ui.Root<LogbookMenuRoot>("Logbook", go, library, scene);
        Ui.Item(first, "LIBRARY_MENU_MONSTER", K.NextMenu, monsterRoot);
        Ui.Item(first, "LIBRARY_MENU_ITEM", K.NextMenu, itemRoot);
        Ui.Item(first, "LIBRARY_MENU_LOGBOOK", K.NextMenu, logbook);
        Ui.Item(first, "Leave", K.BackMenu);

        // Built under the active town, so that its Start, which hides it, runs at the scene's start.
        var page = MonsterPage("MonsterIndexPage", parent);
        // The lists scroll over their catalogue, which must hold at least as many entries as rows.
        for (int i = 0; i < System.Math.Min(5, monsters.EnemyList.Count); i++) Ui.Item(monsterRoot, "", K.NextMenu);
        // colorOpened is white and colorNotOpened a grey of 0.46 in each channel at full alpha;
        // the scroll bar goes under the monster list root.
        Ui.Fields(monsterRoot, "Library", library, "MonsterIndex", monsters, "MonsterIndexPage", page,
            "colorOpened", Color.white, "colorNotOpened", new Color(0.46f, 0.46f, 0.46f, 1), "scrollBar", ScrollBar(monsterRoot.gameObject));
        // Reads the item catalogue's ItemListManager field. The row count is the total of its six
        // lists.
        var itemList = (ItemListManager)Ui.Get(items, "ItemListManager");
        int itemCount = itemList.NormalItems.Count + itemList.BookItems.Count + itemList.Weapons.Count + itemList.Shields.Count + itemList.Armors.Count + itemList.Helmets.Count;
        // At most five rows, fewer when the catalogue is smaller. For example, 3 normal items and
        // nothing else give 3 rows, and 40 entries in all give 5.
        for (int i = 0; i < System.Math.Min(5, itemCount); i++) Ui.Item(itemRoot, "", K.NextMenu);
        // The item catalogue's description page is shown with its list.
        items.transform.SetParent(itemRoot.transform);
        // Once it sits under the item list root, the catalogue is switched on, so its visibility
        // follows that root's.
        items.gameObject.SetActive(true);
        Ui.Fields(itemRoot, "Library", library, "ItemIndex", items,
            "colorOpened", Color.white, "colorNotOpened", new Color(0.46f, 0.46f, 0.46f, 1), "scrollBar", ScrollBar(itemRoot.gameObject));
        // Six logbook rows keyed LOGBOOK1 to LOGBOOK6, Event rows with no target and no handler.
        for (int i = 0; i < 6; i++) Ui.Item(logbook, "LOGBOOK" + (i + 1), K.Event);
        // The logbook shares the library's key guide for its message.
        Ui.Set(logbook, "TextMeshKeyIcon", message);
        // Each field logbookN gets two keys; for example, logbook3 holds LOGBOOK3_1 and
        // LOGBOOK3_2.
        for (int i = 0; i < 6; i++) Ui.Set(logbook, "logbook" + (i + 1), new List<string> { "LOGBOOK" + (i + 1) + "_1", "LOGBOOK" + (i + 1) + "_2" });

        Ui.Fields(library, "rpgSceneManager", scene, "FirstMenuRoot", first, "Message", message);
        return library;
    }
}
