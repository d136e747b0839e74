/*
 * Sell list for the shop. SetItemList groups the party's items into one ShopItem per distinct
 * item, carrying the number held, and appends a null back entry. Choosing an item whose buy price
 * is zero leads to an error message. Any other item leads to the quantity picker. The Look input
 * switches between the status text and the plain description.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SellMenuRoot : ShopItemsMenuRoot
{
    public void SetSell()
    {
        AudioManager.PlayDecideSE();
        Shop.ShopMode = ShopMode.sell;
        
    }

    protected override void SetItemList()
    {
        items.Clear();

        List<Item> checkedItem = new List<Item>();
        for (int i = 0; i < RPGSceneManager.BattleManager.Items.Count; i++)
        {
            Item targetItem = RPGSceneManager.BattleManager.Items[i];

            // checkedItem keeps duplicates out. Items [A, B, A] give rows A with 2 and B with 1,
            // in first-seen order.
            if (!checkedItem.Contains(targetItem))
            {
                int num = RPGSceneManager.BattleManager.Items.Count(s => s == targetItem);
                items.Add(new ShopItem(targetItem, num));
                checkedItem.Add(targetItem);
            }
        }
        items.Add(null);
    }

  


    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        Shop.Message.text = Localize.Get("SHOP_MESSAGE17",Local.OTHER);
    }

    protected override void SetItem()
    {
        if (IndexItem != null)
        {
            // The test uses the buy price Money, not MoneySell.
            if (IndexItem.Money == 0)
            {
                errorMessage.MenuItems[0].Text = Localize.Get("SHOP_MESSAGE18",Local.OTHER);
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
        base.InputLook();
        AudioManager.PlayDecideSE();
        isDescriptionStatus = !isDescriptionStatus;
        SetDescription();
    }
}
