/*
 * Character-grid name entry: each page of text for the current language fills the grid items, the
 * last item confirms, and the name is shown padded to a per-language maximum. L and R switch pages
 * by going back through the parent menu and entering it again. Cancel either deletes the last
 * character or leaves the screen. Sample names read from resources fill an empty Japanese name at
 * random.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Rendering;
using Localization;
using UniRx;
using TMPro;

public class TextInputMenuRoot : MenuRoot
{
    public int textListNum = 0;
    [SerializeField, TextArea(6, 8)] private List<string> inputTextJP = new List<string>();
    [SerializeField, TextArea(6, 8)] private List<string> inputTextEN = new List<string>();
    [SerializeField, TextArea(6, 8)] private List<string> inputTextFR = new List<string>();
    [SerializeField, TextArea(6, 8)] private List<string> inputTextDE = new List<string>();
    [SerializeField, TextArea(6, 8)] private List<string> inputTextES = new List<string>();
    [SerializeField, TextArea(6, 8)] private List<string> inputTextKO = new List<string>();
    [SerializeField] private TextMeshProUGUI nameText = default;
    public List<string> sampleName = new List<string>();
    private string charaName="";
    [SerializeField] private MenuRoot NextMenuRoot = default;
    [SerializeField] private List<GameObject> maskObjs = default;
    [SerializeField] private bool isEnableCnacel = true;
    public bool IsEnableNext = false;

    public string DefaultName { get; set; }
    /// <summary>
    /// Picks the page list for the current language; a language without its own list, such as
    /// ZH_CN, uses the Japanese pages.
    /// </summary>
    public List<string> InputText
    {
        get
        {
            switch (Localize.Local)
            {
                case Local.JP:
                    return inputTextJP;
                case Local.EN:
                    return inputTextEN;
                case Local.FR:
                    return inputTextFR;
                case Local.DE:
                    return inputTextDE;
                case Local.ES:
                    return inputTextES;
                case Local.KO:
                    return inputTextKO;
                default:
                    return inputTextJP;
            }
        }
    }
    /// <summary>
    /// Eight characters for EN, FR, DE and ES, six for every other language.
    /// </summary>
    private int NameLengthMax
    {
        get
        {
            switch (Localize.Local)
            {
                case Local.JP:
                    return 6;
                case Local.ZH_CN:
                    return 6;
                case Local.ZH_TW:
                    return 6;
                case Local.EN:
                    return 8;
                case Local.FR:
                    return 8;
                case Local.DE:
                    return 8;
                case Local.ES:
                    return 8;
                case Local.KO:
                    return 6;
                default:
                    return 6;
            }
        }
    }
    public bool IsEnableCancel { get { return isEnableCnacel; } set { isEnableCnacel = value; } }
    /// <summary>
    /// Changing the page redraws the grid right away.
    /// </summary>
    public int TextListNum { get { return textListNum; } set { textListNum = value; MenuItemTextUpdate(); } }

    public string CharaName
    {
        get
        {
            return charaName;
        }
        set
        {
            charaName = value;
            nameText.text = "";
            int i = 0;
            // Each character is followed by a space, then placeholders pad to the maximum:
            // half-width underscores when the maximum exceeds six, full-width ones otherwise; e.g.
            // max 8 and "Ann" gives "A n n _ _ _ _ _ ". Characters past the maximum are not shown.
            for (i = 0; i < NameLengthMax; i++)
            {
                if (i < charaName.Length)
                {
                    nameText.text += charaName.Substring(i, 1) + " ";
                }
                else
                {
                    if(NameLengthMax > 6)
                    {
                        nameText.text += "_ ";
                    }
                    else
                    {
                        nameText.text += "＿ ";
                    }
                }
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();

        sampleName.Clear();

        // Each line of the name_sample text asset becomes one sample name.
        StringReader reader = new StringReader((Resources.Load("name_sample") as TextAsset).text);
        while (reader.Peek() != -1) // reader.Peekが-1になるまで
        {
            string line = reader.ReadLine(); // 一行ずつ読み込み
            sampleName.Add(line);
        }
    }
    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        MenuItemTextUpdate();
        IsEnableNext = false;
        // Mask i shows when page i does not exist; mask 0 is then set again so that it shows only
        // for a single page, e.g. three pages with four masks leave only mask 3 shown.
        for(int i = 0; i < maskObjs.Count; i++)
        {
            maskObjs[i].SetActive(InputText.Count <= i);
        }
        maskObjs[0].SetActive(InputText.Count == 1);
    }

    private void MenuItemTextUpdate()
    {
        int Repeat = default;
        int i = 0;

        Repeat = 0;
        // Fills every item except the last (the confirm item) with one character of the current
        // page, skipping carriage returns and line feeds. The page needs at least one non-newline
        // character per filled item, or Substring throws.
        for (i = 0; i < MenuItems.Length - 1; i++)
        {
            while (InputText[textListNum].Substring(Repeat, 1) == "\n" || InputText[textListNum].Substring(Repeat, 1) == "\r")
            {
                Repeat += 1;
            }

            MenuItems[i].Text = InputText[textListNum].Substring(Repeat, 1);
            Repeat += 1;
        }

        SortingGroup sortingGroup = GetComponent<SortingGroup>();
        SetLayer(sortingGroup.sortingLayerID);
    }

    public override void DecideItem()
    {
        base.DecideItem();

        IsEnableNext = false;
        if(CharaName.Length != 0)
        {
            // The confirm item's target is set after base.DecideItem has run, so it applies to the
            // next decision: NextMenuRoot once a name exists, none while the name is empty.
            MenuItems[MenuItems.Length - 1].MoveTargetObj = NextMenuRoot;
        }
        else
        {
            MenuItems[MenuItems.Length - 1].MoveTargetObj = null;
        }

        if (Index == MenuItems.Length - 1)
        {
            // Confirming an empty name picks a random sample name only in Japanese; in other
            // languages nothing changes.
            if (CharaName.Length == 0)
            {
                // ランダムに名前を取得
                if(Localize.Local == Local.JP)
                {
                    int idx = UnityEngine.Random.Range(0, sampleName.Count);
                    CharaName = sampleName[idx];
                }
            }
            else
            {
                IsEnableNext = true;
            }
            
        }
        else if (CharaName.Length < NameLengthMax)
        {
            // Letter items append their character until the name reaches NameLengthMax.
            CharaName += MenuItems[Index].Text;
        }

        if (!IsEnableNext)
        {
            AudioManager.PlayDecideSE();
        }
    }

    public override void InputL()
    {
        base.InputL();

        if (TextListNum == 0)
        {
            return;
        }

        // The cursor and name are saved before leaving and restored after re-entering, so
        // switching pages keeps both; the parent's cursor moves to the previous item, whose target
        // is forced active before it is decided again.
        int idx = Index;
        string name = CharaName;
        MenuParent.CancelForce();
        MenuParent.CurrentMenuObj.Index -= 1;

        MenuParent.CurrentMenuObj.CurrentItem.MoveTargetObj.IsActive = true;
        MenuParent.InputDecideKey();

        Index = idx;
        CharaName = name;
    }
    public override void InputR()
    {
        base.InputR();

        // Stops at the last page of the current language.
        if (TextListNum >= InputText.Count - 1)
        {
            return;
        }

        int idx = Index;
        string name = CharaName;
        MenuParent.CancelForce();
        MenuParent.CurrentMenuObj.Index += 1;

        MenuParent.CurrentMenuObj.CurrentItem.MoveTargetObj.IsActive = true;
        MenuParent.InputDecideKey();

        Index = idx;
        CharaName = name;
    }

    public override void InputCancel()
    {
        // With an empty name, cancel either goes back two menus or, when cancelling is off, fills
        // in DefaultName and moves to the confirm item; with a name, it deletes the last
        // character.
        if (CharaName.Length == 0)
        {
            if (isEnableCnacel)
            {
                MenuParent.CancelMulti(2);
            }
            else
            {
                CharaName = DefaultName;
                Index = MenuItems.Length - 1;
                AudioManager.PlayDecideSE();
                return;
            }
            
        }
        else
        {
            CharaName = CharaName.Remove(CharaName.Length - 1);
        }
    }
}
