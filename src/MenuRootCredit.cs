/*
 * Paged credits view: L and R step through creditDescriptions, wrapping at both ends, and each
 * page change rewrites the title with a page counter and the localized description.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MenuRootCredit : MenuRoot
{
    [SerializeField]
    private TextMeshProUGUI creditText;
    [SerializeField]
    private TextMeshProUGUI description;

    [SerializeField]
    private List<string> creditDescriptions = new List<string>();

    private int page;
    private int Page
	{
		get { return page; }
		// Wraps out-of-range values. With 3 entries, Page-- from 0 gives 2 and Page++ from 2 gives
		// 0, and the title shows "(3/3)" or "(1/3)". creditDescriptions needs at least one entry.
		set
		{
			if (value < 0)
			{
				page = creditDescriptions.Count - 1;
			}
			else if (value >= creditDescriptions.Count)
			{
                page = 0;
            }
			else
			{
                page = value;
            }
            creditText.text = Localize.Get("LOADMENU_MESSAGE13", Local.OTHER) + " (" + (page + 1).ToString() + "/" + creditDescriptions.Count.ToString() + ")";
            description.text = Localize.Get(creditDescriptions[page], Local.OTHER);
        }
	}

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        // Every entry into the menu restarts at the first page.
        Page = 0;
    }

    public override void InputL()
    {
        base.InputL();
        Page--;
        AudioManager.PlayDecideSE();
    }

    public override void InputR()
    {
        base.InputR();
        Page++;
        AudioManager.PlayDecideSE();
    }
}
