/*
 * Pairs an item with a stock count, where -1 marks an unlimited shop item.
 */
using UnityEngine;

public class ShopItem 
{
    Item _item;
    public Item Item => _item;

    int _stockNum;
    public int StockNum => _stockNum;
    
    

    public ShopItem(Item item,int stock)
    {
        _item = item;
        _stockNum = stock;
    }
}
