/*
 * Lazily caches every child MenuItem, inactive ones included, and writes the six stats into the
 * first six items in the order str, vit, agi, iq, pie, luc.
 */
using UnityEngine;

public class CharaMakeParam : MonoBehaviour
{
    private MenuItem[] _menuItems;

    public MenuItem[] MenuItems
    {
        get
        {
            if (this._menuItems == null)
            {
                return this._menuItems = base.GetComponentsInChildren<MenuItem>(true);
            }

            return this._menuItems;
        }
    }

    public void UpdatePoint(BattleParameterBase param)
    {
        MenuItems[0].Text = param.str.ToString();
        MenuItems[1].Text = param.vit.ToString();
        MenuItems[2].Text = param.agi.ToString();
        MenuItems[3].Text = param.iq.ToString();
        MenuItems[4].Text = param.pie.ToString();
        MenuItems[5].Text = param.luc.ToString();
    }
}
