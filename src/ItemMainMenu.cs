/*
 * Drives an item or equipment list inside the field menu. When the cursor moves, it fills the
 * description panel for the selected entry. When the list is rebuilt, it colours each row and
 * decides where choosing that row leads. If ItemKindList lacks ItemKind.Item, every row points at
 * the equipment description. For usable items, MainMenu.DecideNext reads the MoveTargetObj set
 * here: field magic with a null target is used at once, and MenuParty opens the member list first.
 */
using System.Linq;
using UnityEngine;
using TMPro;

public class ItemMainMenu : ItemInventoryMenuRoot
{
    [SerializeField]
    private MenuRoot MenuParty;
    [SerializeField]
    private TextMeshProUGUI Description;
    [SerializeField]
    private MenuRootEquipDescription equipDescription;
    [SerializeField]
    private GameObject iconCutBreath;
    [SerializeField]
    private GameObject iconCutMagic;
    [SerializeField]
    private GameObject bookDescriptionObj;
    [SerializeField]
    private TextMeshProUGUI bookDescriptionText;

    protected override void IndexSetting()
    {
        base.IndexSetting();
        // The back row and an inactive menu both blank the text and hide the two damage icons and
        // the book panel, so nothing from the previous row stays on screen.
        if (MenuItems[_index].content == lastMenuItem)
        {
            Description.text = "";
            iconCutBreath.SetActive(false);
            iconCutMagic.SetActive(false);
            bookDescriptionObj.SetActive(false);
        }
        else if (!IsActive)
        {
            Description.text = "";
            iconCutBreath.SetActive(false);
            iconCutMagic.SetActive(false);
            bookDescriptionObj.SetActive(false);
        }
        else if (CurrentSelectedItem != null)
        {
            Description.text = CurrentSelectedItem.DescriptionDetail;
            iconCutBreath.SetActive(CurrentSelectedItem.IsCutBreathDamage);
            iconCutMagic.SetActive(CurrentSelectedItem.IsCutMagicDamage);
            if(!ItemKindList.Contains(ItemKind.Item))
            {
                equipDescription.UpdateText(CurrentSelectedItem, RPGSceneManager.BattleManager);
            }
            // This is an exact type match, so a subclass of BookItem falls to the else branch. The
            // panel shows the item detail, a line break, then the name and description of the
            // magic the book holds, which the casts expect to be a BookMagic.
            if (typeof(BookItem) == CurrentSelectedItem.GetType())
            {
                bookDescriptionObj.SetActive(true);
                bookDescriptionText.text = CurrentSelectedItem.DescriptionDetail + "\r\n";
                bookDescriptionText.text += ((BookMagic)CurrentSelectedItem.Magic).Magic.Name + ": " + ((BookMagic)CurrentSelectedItem.Magic).Magic.Description;
            }
            else
            {
                bookDescriptionObj.SetActive(false);
            }
        }
    }

    protected override void UpdateMenuList()
    {
        base.UpdateMenuList();
        int j; //for文カウント用

        Item item = null;
        for (j = 0; j < ActiveItemCount; j++)
        {
            //for文カウント用
            int k = 0;


            // Only rows below ActiveItemCount are set up. The back row is always white and marked
            // BackMenu, and every other row becomes NextMenu.
            if (MenuItems[j].content == lastMenuItem)
            {
                MenuItems[j].TextObj.color = Color.white;
                MenuItems[j].CurrentKind = MenuItem.Kind.BackMenu;
            }
            else
            {
                MenuItems[j].CurrentKind = MenuItem.Kind.NextMenu;
                //インベントリの中からMenuItems[i]のアイテムを探索
                for (; RPGSceneManager.BattleManager.Items.Count > k; k++)
                {
                    // A linear scan of the inventory is used, and the first entry whose NameItem
                    // equals the row text wins, so duplicate names resolve to the earliest one.
                    item = RPGSceneManager.BattleManager.Items[k];
                    if (item.NameItem == MenuItems[j].content)
                    {
                        break;
                    }
                }
                if(!ItemKindList.Contains(ItemKind.Item))
                {
                    MenuItems[j].MoveTargetObj = equipDescription;
                }
                else if (item.Magic != null)
                {
                    // Field-usable magic shows white. A Party target opens MenuParty, and None
                    // leaves no target, which MainMenu treats as use-at-once. Any other target
                    // value keeps whatever MoveTargetObj the row already had.
                    if (item.Magic.Field)
                    {
                        MenuItems[j].TextObj.color = Color.white;
                        switch (item.Magic.MagicFieldTarget)
                        {
                            case MagicFieldTarget.Party:
                                MenuItems[j].MoveTargetObj = MenuParty;
                                break;
                            case MagicFieldTarget.None:
                                MenuItems[j].MoveTargetObj = null;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // Grey (117,117,117) with no target marks items that cannot be used
                        // outside battle. For these, MainMenu only plays the cancel sound.
                        MenuItems[j].TextObj.color = new Color(117f / 255f, 117f / 255f, 117f / 255f);
                        MenuItems[j].MoveTargetObj = null;
                    }
                }
                else
                {
                    MenuItems[j].TextObj.color = new Color(117f / 255f, 117f / 255f, 117f / 255f);
                    MenuItems[j].MoveTargetObj = null;
                }
            }
        }
    }
}
