/*
 * Buy list for the shop. SetWeapon, SetProtection and SetNormalItem put the shop in buy mode,
 * choose which item kinds are listed and toggle the sub frame and key icon. SetItemList then
 * filters the shop's current goods by those kinds and appends a null back entry. When the cursor
 * lands on an item, SetItem decides where choosing it leads: an error message if money is short or
 * the party already holds nine copies, otherwise the quantity picker.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class BuyMenuRoot : ShopItemsMenuRoot
{
    [SerializeField] protected List<ItemKind> itemKinds = new List<ItemKind>();
  

    [SerializeField] private GameObject subFrame;
    [SerializeField] private GameObject keyIcon;
    public void SetWeapon()
    {
        Shop.ShopMode = ShopMode.buy;
        itemKinds.Clear();
        itemKinds.Add(ItemKind.Weapon);
        AudioManager.PlayDecideSE();
        subFrame.SetActive(false);
        keyIcon.SetActive(true);
    }
    

    


    public void SetProtection()
    {
        Shop.ShopMode = ShopMode.buy;
        itemKinds.Clear();
        itemKinds.Add(ItemKind.Shield);
        itemKinds.Add(ItemKind.Armor);
        itemKinds.Add(ItemKind.Helmet);
        AudioManager.PlayDecideSE();
        subFrame.SetActive(false);
        keyIcon.SetActive(true);
    }

    public void SetNormalItem()
    {
        Shop.ShopMode = ShopMode.buy;
        itemKinds.Clear();
        itemKinds.Add(ItemKind.Item);
        AudioManager.PlayDecideSE();
        subFrame.SetActive(true);
        keyIcon.SetActive(false);
    }
    protected override void ScrollSet(int value)
    {
        base.ScrollSet(value);
        SetMenuItem();
        SetItem();
    }

    protected override void SetItemList()
    {
        items.Clear();
        for (int i = 0; i < Shop.ShopItems.Count; i++)
        {
            if (itemKinds.Contains(Shop.ShopItems[i].Item.ItemKind))
            {
                items.Add(Shop.ShopItems[i]);
            }
        }
        // The trailing null becomes the back row, so the list is never empty even when no goods
        // match.
        items.Add(null);
    }


    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        Shop.Message.text = Localize.Get("SHOP_MESSAGE14",Local.OTHER);
    }

    protected override void SetItem()
    {
        if (IndexItem != null)
        {
            // The check is only for a single copy. The quantity picker later caps the count at
            // what the money covers.
            if(Shop.Money < IndexItem.Money)
            {
                errorMessage.MenuItems[0].Text = Localize.Get("SHOP_MESSAGE15",Local.OTHER);
                CurrentItem.MoveTargetObj = errorMessage;
            }
            else if(RPGSceneManager.BattleManager.Items.Count(s => s == IndexItem) >= 9)
            {
                // The cap of nine copies held matches the picker, which allows at most 9 minus the
                // copies already held.
                errorMessage.MenuItems[0].Text = Localize.Get("SHOP_MESSAGE16",Local.OTHER).
                    Replace("{item}",IndexItem.NameItem);
                CurrentItem.MoveTargetObj = errorMessage;
            }
            else 
            {
                numberMenuRoot.SetItem(IndexShopItem);
                CurrentItem.MoveTargetObj = numberMenuRoot;
            }
        }
        base.SetItem();
    }

    public override void InputLook()
    {
        // Only the first listed kind is checked. The toggle works for the weapon and protection
        // lists but does nothing in the normal item list.
        if (itemKinds[0] != ItemKind.Item)
        {
            AudioManager.PlayDecideSE();
            isDescriptionStatus = !isDescriptionStatus;
            SetDescription();
        }
    }
}
