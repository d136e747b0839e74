/*
 * Shared base for the buy and sell lists. Subclasses fill items in SetItemList. ChangeMenuRoot
 * rebuilds that list and binds it to the visible rows, and scrolling or moving the cursor re-binds
 * rows and calls SetItem. SetItem updates the description and the party panel. There each member's
 * pose and icon show whether they can equip the highlighted item, and whether it is stronger,
 * weaker or already equipped. The rows are cast to BuyMenuItem, so every entry in MenuItems must
 * be one.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ShopItemsMenuRoot : MenuRoot
{
    [SerializeField] protected Shop Shop;

    [SerializeField] protected TextMeshProUGUI description;
    [SerializeField] protected BattlePlayerImage[] playerImages;
    [SerializeField] protected SpriteRenderer[] spriteRenderers;
    [SerializeField] protected TextMeshProUGUI[] iconTexts;
    [SerializeField] protected Sprite iconUp;
    [SerializeField] protected Sprite iconDown;

    [SerializeField] protected ShopItemNumberMenuRoot numberMenuRoot;

    /// <summary>
    /// Both subclasses end this list with a null entry, which the row turns into the back option.
    /// </summary>
    protected List<ShopItem> items = new List<ShopItem>();

    /// <summary>
    /// Reads the item bound to the row at the cursor. It is null on the back row.
    /// </summary>
    protected Item IndexItem => ((BuyMenuItem)MenuItems[_index]).Item;

    protected ShopItem IndexShopItem => ((BuyMenuItem)MenuItems[_index]).ShopItem;

    /// <summary>
    /// True shows DescriptionStatus and false shows the plain Description. The Look input flips it.
    /// </summary>
    protected bool isDescriptionStatus = true;

    [SerializeField] protected MenuRoot errorMessage;

    protected virtual string EquipIcon
    {
        get { return  Localize.Get("EQUIP_ICON",Local.OTHER); }
    }
    protected virtual string EqualIcon
    {
        get { return "="; }
    }

    protected virtual void SetItemList()
    {
        items.Clear();
    }

    /// <summary>
    /// Example: with 12 entries and an ActiveItemCount of 8, the list can scroll 4 steps. Fewer
    /// entries than rows gives 0.
    /// </summary>
    protected override int MaxScroll => Mathf.Max(items.Count - ActiveItemCount, 0);

    protected void SetPlayerImage(Item item)
    {
        // The party array is indexed together with playerImages, spriteRenderers and iconTexts, so
        // those arrays need at least one entry per party slot.
        for(int i = 0; i < RPGSceneManager.BattleManager.Party.Length;i++)
        {
            if (RPGSceneManager.BattleManager.Party[i] == null)
            {
                playerImages[i].gameObject.SetActive(false);
                spriteRenderers[i].sprite = null;
                iconTexts[i].text = "";
            }
            else
            {
                playerImages[i].gameObject.SetActive(true);
                playerImages[i].SetImagesAndWeapon(RPGSceneManager.BattleManager.Party[i],false);

                // Back row: members show the default pose with no icons.
                if(item == null)
                {
                    playerImages[i].Animator.Play("PlayerDefault", 0, 0);
                    spriteRenderers[i].sprite = null;
                    iconTexts[i].text = "";
                }
                else if (RPGSceneManager.BattleManager.Party[i].IsEnableEquip(item))
                {
                    playerImages[i].Animator.Play("PlayerAction", 0, 0);

                    // The equal sign is the default and stays when the powers tie. The arrow cases
                    // below clear it.
                    iconTexts[i].text = EqualIcon;

                    int targetPower;
                    int comparePower;

                    switch (item.ItemKind)
                    {
                        case ItemKind.Weapon:

                            // An empty slot counts as power 0, so an equippable weapon with
                            // positive power shows an up arrow.
                            if (RPGSceneManager.BattleManager.Party[i].BattleParameter.AttackWeapon == null)
                            {
                                targetPower = 0;
                            }
                            else
                            {
                                targetPower = RPGSceneManager.BattleManager.Party[i].BattleParameter.AttackWeapon.Power;
                            }
                            comparePower = ((Weapon)item).Power;

                            // If the listed weapon is the one equipped, the powers tie, so the
                            // equipped mark takes the place of the equal sign.
                            if((Weapon)item == RPGSceneManager.BattleManager.Party[i].BattleParameter.AttackWeapon)
                            {
                                iconTexts[i].text = EquipIcon;
                            }
                            break;

                        case ItemKind.Shield:

                            if (RPGSceneManager.BattleManager.Party[i].BattleParameter.Shield == null)
                            {
                                targetPower = 0;
                            }
                            else
                            {
                                targetPower = RPGSceneManager.BattleManager.Party[i].BattleParameter.Shield.Power;
                            }
                            comparePower = ((Shield)item).Power;
                           
                            if((Shield)item == RPGSceneManager.BattleManager.Party[i].BattleParameter.Shield)
                            {
                                iconTexts[i].text = EquipIcon;
                            }
                            break;

                        case ItemKind.Armor:
                            if (RPGSceneManager.BattleManager.Party[i].BattleParameter.Armor == null)
                            {
                                targetPower = 0;
                            }
                            else
                            {
                                targetPower = RPGSceneManager.BattleManager.Party[i].BattleParameter.Armor.Power;
                            }
                            comparePower = ((Armor)item).Power;

                            if((Armor)item == RPGSceneManager.BattleManager.Party[i].BattleParameter.Armor)
                            {
                                iconTexts[i].text = EquipIcon;
                            }
                            break;

                        case ItemKind.Helmet:
                            if (RPGSceneManager.BattleManager.Party[i].BattleParameter.Helmet == null)
                            {
                                targetPower = 0;
                            }
                            else
                            {
                                targetPower = RPGSceneManager.BattleManager.Party[i].BattleParameter.Helmet.Power;
                            }
                            comparePower = ((Helmet)item).Power;

                            if((Helmet)item == RPGSceneManager.BattleManager.Party[i].BattleParameter.Helmet)
                            {
                                iconTexts[i].text = EquipIcon;
                            }
                            break;

                        default:
                            // Equippable items of other kinds compare as equal and show only the
                            // equal sign.
                            targetPower = 0;
                            comparePower = 0;
                            break;
                    }
                    // Example: equipped armour of power 5 against listed armour of power 8 gives
                    // the up arrow and clears the text.
                    if (targetPower < comparePower)
                    {
                        spriteRenderers[i].sprite = iconUp;
                        iconTexts[i].text = "";
                    }
                    else if (targetPower > comparePower)
                    {
                        spriteRenderers[i].sprite = iconDown;
                        iconTexts[i].text = "";
                    }
                    else
                    {
                        spriteRenderers[i].sprite = null;
                    }
                }
                else
                {
                    // The member cannot equip this item, so they show no pose change and no marks.
                    playerImages[i].Animator.Play("PlayerDefault", 0, 0);
                    iconTexts[i].text = "";
                    spriteRenderers[i].sprite = null;
                }
            }
        }
    }
    public override void ChangeMenuRoot()
    {
        // The list is rebuilt each time the menu is entered, so the counts show changes from a
        // finished purchase or sale.
        SetItemList();
        SetMenuItem();
        base.ChangeMenuRoot();
    }

    protected override void ScrollSet(int value)
    {
        // The second argument counts visible lines. With 8 active rows in 2 columns, (8-1)/2+1 =
        // 4.
        scrollBar.Open(MaxScroll, (ActiveItemCount - 1)/ this.column  + 1);
        base.ScrollSet(value);
        SetMenuItem();
        SetItem();
    }

    protected virtual void SetItem()
    {
        SetDescription();
        SetPlayerImage(IndexItem);
    }

    protected override void IndexSetting()
    {
        base.IndexSetting();
        SetItem();
    }

    protected void SetDescription()
    {
        if(IndexItem == null)
        {
            // The back row has no description, so the text is cleared.
            description.text = "";
            return;
        }
        if(isDescriptionStatus)
        {
            description.text = IndexItem.DescriptionStatus;
        }
        else
        {
            description.text = IndexItem.Description;
        }
            
    }

    public void SetMenuItem()
    {
        for(int i = 0;i < MenuItems.Length; i++)
        {
            // Rows past the end of the list, and rows that would read past it after scrolling, are
            // hidden.
            if(i >= items.Count)
            {
                MenuItems[i].gameObject.SetActive(false);
            }
            else if(i + Scroll >= items.Count)
            {
                MenuItems[i].gameObject.SetActive(false);
            }
            else
            {
                // Row i shows list entry i + Scroll. The sell flag makes it show sell prices.
                MenuItems[i].gameObject.SetActive(true);
                ((BuyMenuItem)MenuItems[i]).SetShopItem(items[i + Scroll], Shop.ShopMode == ShopMode.sell);
            }
        }
        
    }
}
