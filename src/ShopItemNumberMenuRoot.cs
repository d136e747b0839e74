/*
 * Quantity picker opened from the buy or sell list. SetItem stores the item and computes the
 * largest allowed count for the current shop mode. ChangeMenuRoot resets the count to one, and the
 * left and right inputs step it between 1 and that maximum. DecideEvent runs the purchase or sale.
 * The transaction coroutines disable player input for one second while the result message shows,
 * then cancel back out of the picker.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

public class ShopItemNumberMenuRoot : MenuRoot
{
    [SerializeField] Shop Shop;
    int _maxNum;
    int _num;

    Item _item;
    
    [SerializeField] TextMeshProUGUI itemName;
    [SerializeField] TextMeshProUGUI moneyText;
    [SerializeField] TextMeshProUGUI numText;
    [SerializeField] SpriteRenderer itemIcon;

    [SerializeField] GameObject iconUp;
    [SerializeField] GameObject iconDown;

    [SerializeField] TextMeshProUGUI stockNumText;
    public void SetItem(ShopItem shopItem)
    {
        Item item = shopItem.Item;
        _item = item;
        itemName.text = item.NameItem;
        itemIcon.sprite = item.Icon;
        stockNumText.text = Localize.Get("SHOP_MESSAGE20",Local.OTHER) + "：" +  StringWidthConverter.ConvertToFullWidth(
            RPGSceneManager.BattleManager.Items.Count(s => s == item).ToString());
        
        // Each limit starts at 9, and the smallest of the three becomes _maxNum.
        int money = 9;
        int stock = 9;

        int playerItem = 9;

        switch(Shop.ShopMode)
        {
            case ShopMode.buy:
                // Buy example: holding 3 copies with 250 money, a price of 100 and unlimited stock
                // gives min(6, 2, 9) = 2.
                stock = 9 - RPGSceneManager.BattleManager.Items.Count((s) => s == item);
                money = Shop.Money / item.Money;
                // In buy mode playerItem holds the shop's stock, and the unlimited -1 is mapped to
                // 9.
                playerItem = shopItem.StockNum;
                
                if(playerItem == -1)
                {
                    playerItem = 9;
                }
                break;

            case ShopMode.sell:
                // Selling is limited only by the number of copies held.
                stock = RPGSceneManager.BattleManager.Items.Count((s) => s == item);
                money = 9;
                playerItem = 9;
                break;
        }
        
        Debug.Log(money);
        Debug.Log(stock);
        Debug.Log(playerItem);

        _maxNum = Mathf.Min(Mathf.Min(money,stock),playerItem);
        
    }

    public void UpdateNum(int num)
    {
        _num = num;
        // The price text is the unit price times the count, for example a sell price of 40 times 3
        // shows 120G.
        numText.text = StringWidthConverter.ConvertToFullWidth("X" + num.ToString());
        switch(Shop.ShopMode)
        {
            case ShopMode.buy:
            moneyText.text = StringWidthConverter.ConvertToFullWidth((_item.Money * num).ToString() + "G");
            break;

            case ShopMode.sell:
            moneyText.text = StringWidthConverter.ConvertToFullWidth((_item.MoneySell * num).ToString() + "G");
            break;
        }
        // The arrows show whether the count can still go down or up.
        iconDown.SetActive(num > 1);
        iconUp.SetActive(num != _maxNum);
       
    }

    public void DecideEvent()
    {
        switch(Shop.ShopMode)
        {
            case ShopMode.buy:
                StartCoroutine(BuyItemCo());
                break;

            case ShopMode.sell:
                StartCoroutine(SellItemCo());
                break;
        }
    }

    IEnumerator BuyItemCo()
    {
        // Input stays off through the pause so the picker cannot fire a second transaction before
        // it closes.
        PlayerInputManager.IsInputEnable = false;
        Shop.BuyItem(_item,_num);
        Shop.Message.text = Localize.Get("SHOP_MESSAGE19",Local.OTHER);
        AudioManager.PlayDecideLargeSE();
        yield return new WaitForSeconds(1.0f);
        InputCancel();
        PlayerInputManager.IsInputEnable = true;
    }

    IEnumerator SellItemCo()
    {
        PlayerInputManager.IsInputEnable = false;
        Shop.SellItem(_item,_num);
        Shop.Message.text = Localize.Get("SHOP_MESSAGE19",Local.OTHER);
        AudioManager.PlayDecideLargeSE();
        yield return new WaitForSeconds(1.0f);
        InputCancel();
        PlayerInputManager.IsInputEnable = true;
    }

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        // Each time the picker is entered, the count starts at one.
        UpdateNum(1);
    }

    public override void InputRight()
    {
        base.InputRight();
        // The count stops at _maxNum, and presses past that limit play no sound.
        if( _num < _maxNum)
        {
            AudioManager.PlayDecideSE();
            UpdateNum(_num + 1);
        }
        
    }

    public override void InputLeft()
    {
        base.InputLeft();
        if (_num > 1)
        {   
            AudioManager.PlayDecideSE();
            UpdateNum(_num - 1);
        }
        
    }
}
