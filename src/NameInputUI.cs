/*
 * Picks the name entry menu by language. Simplified Chinese, Traditional Chinese and Korean use
 * MenuRootDirectInput's free-text field, while other languages use TextInputMenuRoot, starting
 * from menuRootDefault.
 */
using UnityEngine;

public class NameInputUI : MonoBehaviour
{
    [SerializeField]
    MenuRoot menuRootDefault = null;
    [SerializeField]
    TextInputMenuRoot textInputMenuRoot = null;
    [SerializeField]
    MenuRootDirectInput menuRootDirectInput = null;

    public bool IsDirectInput
    {
        get
        {
            return (Localize.Local == Local.ZH_CN || Localize.Local == Local.ZH_TW || Localize.Local == Local.KO);
        }
    }

    public string CharaName
    {
        get
        {
            if (IsDirectInput)
            {
                return menuRootDirectInput.CharaName;
            }
            else
            {
                return textInputMenuRoot.CharaName;
            }
        }
        // Reads come from the active menu only, but writes go to both menus so they stay in step.
        set
        {
            menuRootDirectInput.CharaName = value;
            textInputMenuRoot.CharaName = value;
        }
    }

    public MenuRoot MenuRootFirst
    {
        get
        {
            if (IsDirectInput)
            {
                return menuRootDirectInput;
            }
            else
            { 
                return menuRootDefault;
            }
        }
    }

    public bool IsEnableNext
    {
        // Either menu's flag counts; the setter sets both, so they can be reset together.
        get
        {
            return textInputMenuRoot.IsEnableNext || menuRootDirectInput.IsEnableNext;
        }
        set
        {
            textInputMenuRoot.IsEnableNext = value;
            menuRootDirectInput.IsEnableNext = value;
        }
    }
}
