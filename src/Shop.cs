/*
 * Shop state and the buy and sell transactions. Items in ShopItemsDefault are sold without limit.
 * ShopItemsStock holds one entry per copy of a limited item: it grows when the player sells and
 * shrinks when they buy. UpdateShopInfo refreshes the money text and rebuilds ShopItems, the list
 * the buy menu filters. It runs on open and after each transaction. Money reads and writes the
 * battle manager's money, so that value is shared with the rest of the game.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

public class Shop : Menu
{
    /// <summary>
    /// Rebuilt by UpdateShopItem. Unlimited entries carry stock -1, and limited ones carry the
    /// number of their copies in ShopItemsStock.
    /// </summary>
    public List<ShopItem> ShopItems = new List<ShopItem>();
    public List<Item> ShopItemsDefault = new List<Item>();
    public List<Item> ShopItemsStock = new List<Item>();

    public ItemListManager ItemListManager;
    
    public ShopMode ShopMode;
    [SerializeField] TextMeshProUGUI moneyText;
    public TextMeshKeyIcon Message;

    [SerializeField] MenuRoot errorMessage;

    public int Money
    {
        get { return RPGSceneManager.BattleManager.Money;  }
        set 
        {
            RPGSceneManager.BattleManager.Money = value; 
        }
    }

    public override void Open()
    {
        base.Open();
        
        UpdateShopInfo();
    }


    protected override void ChangeMenuItem(MenuRoot menuRoot)
    {
        base.ChangeMenuItem(menuRoot);
        if (menuRoot == FirstMenuRoot)
        {
            Message.text = Localize.Get("SHOP_MESSAGE13",Local.OTHER);
        }
    }

    public void BuyItem(Item item, int num = 1)
    {
        // A limited item needs enough copies in stock. Otherwise the purchase is dropped before
        // any money is taken.
        if(!ShopItemsDefault.Contains(item))
        {
            if(ShopItemsStock.Count((s) => s == item) >= num)
            {
                for(int i = 0;i < num; i++)
                {
                    ShopItemsStock.Remove(item);
                }
                
            }
            else
            {
                return;
            }
        }
        // Money is not checked here. The quantity picker caps the count at Money divided by the
        // price.
        Money -= item.Money * num;
        
        for(int i = 0; i < num; i++)
        {
            RPGSceneManager.BattleManager.ItemsAdd(item, true);
        }
       
        UpdateShopInfo();

      
    }

    public void SellItem(Item item, int num = 1)
    {
        // Selling needs enough held copies. Each removed copy also drops one matching entry from
        // the cursed list if there is one.
        if(RPGSceneManager.BattleManager.Items.Count((s) => s == item) >= num)
        {
            for(int i = 0;i < num;i++)
            {
                 RPGSceneManager.BattleManager.Items.Remove(item);
                if(RPGSceneManager.BattleManager.CursedItems.Contains(item))
                {
                    RPGSceneManager.BattleManager.CursedItems.Remove(item);
                }
            }
           
        }
        else
        {
            return;
        }

        Money += item.MoneySell * num ;
        // Sold copies of items that are not default goods go back into stock, up to 99 copies.
        // Copies past that are not kept.
        if(!ShopItemsDefault.Contains(item))
        {
            for(int i = 0; i < num;i++)
            {
                if(ShopItemsStock.Count((s) => s == item) < 99)
                {
                    ShopItemsStock.Add(item);
                }
            }
        }

        UpdateShopInfo();
    }

    

    public void UpdateShopInfo()
    {
        moneyText.text = StringWidthConverter.ConvertToFullWidth(Money.ToString() + "G");
        UpdateShopItem();
    }

    /// <summary>
    /// The order of the categories sets the order of rows in the buy list. Items in neither shop
    /// list are left out by AddShopItem.
    /// </summary>
    public void UpdateShopItem()
    {
        ShopItems.Clear();

        for(int i = 0; i < ItemListManager.NormalItems.Count;i++)
        {
            AddShopItem(ItemListManager.NormalItems[i]);
        }

        for(int i = 0; i < ItemListManager.BookItems.Count;i++)
        {
            AddShopItem(ItemListManager.BookItems[i]);
        }

        for(int i = 0; i < ItemListManager.Weapons.Count;i++)
        {
            AddShopItem(ItemListManager.Weapons[i]);
        }

        for(int i = 0; i < ItemListManager.Shields.Count;i++)
        {
            AddShopItem(ItemListManager.Shields[i]);
        }
        
        for(int i = 0; i < ItemListManager.Armors.Count;i++)
        {
            AddShopItem(ItemListManager.Armors[i]);
        }

        for(int i = 0; i < ItemListManager.Helmets.Count;i++)
        {
            AddShopItem(ItemListManager.Helmets[i]);
        }
       
    }

    void AddShopItem(Item item)
    {
        if(ShopItemsDefault.Contains(item))
        {
            ShopItems.Add(new ShopItem(item,-1));
        }
        else if(ShopItemsStock.Contains(item))
        {
            ShopItems.Add(new ShopItem(item,ShopItemsStock.Count((s) => s == item )));
        }
    }
}
