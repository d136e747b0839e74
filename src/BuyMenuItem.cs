/*
 * A single row in a shop list. SetShopItem fills the row's label, icon, price and stock texts from
 * a ShopItem, or turns the row into a back entry when it is given null. In sell mode the row shows
 * the item's sell price. A stock of zero or less, such as the -1 of an unlimited item, is shown as
 * an infinity sign.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class BuyMenuItem : MenuItem
{
    ShopItem _shopItem = null;
    public ShopItem ShopItem => _shopItem;
    public Item Item
    {
        get
        {
            if (_shopItem == null) { return null; }
            return _shopItem.Item;
        }
    }
    int money = 0;

    [SerializeField] TextMeshProUGUI textMoney;
    [SerializeField] TextMeshProUGUI textStock;
    public void SetShopItem(ShopItem shopItem,bool isSell = false)
    {
        _shopItem = shopItem;
        if (shopItem == null)
        {
            Text = Localize.Get("MAINMENU_BACKMENU",Local.OTHER);
            Icon.GetComponent<SpriteRenderer>().sprite = null;
            money = 0;
            textMoney.text = "";
            textStock.text = "";
            // The null entry at the end of each list becomes this back row.
            CurrentKind = Kind.BackMenu;
        }
        else
        {
            Text = Item.NameItem;
            Icon.GetComponent<SpriteRenderer>().sprite = Item.Icon;
            if (isSell)
            {
                money = Item.MoneySell;
            }
            else
            {
                money = Item.Money;
            }
            
            textMoney.text = StringWidthConverter.ConvertToFullWidth(money.ToString() + "G");
            if(_shopItem.StockNum <= 0)
            {
                textStock.text = "∞";
            }
            else
            {
                textStock.text = StringWidthConverter.ConvertToFullWidth(_shopItem.StockNum.ToString());
            }

            CurrentKind = Kind.NextMenu;
        }
    }
}
