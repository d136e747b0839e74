/*
 * Lets the player type a character name into a TMP input field as one step of the menu system, and
 * on a Steam Deck also opens Steam's on-screen gamepad keyboard. While the field has focus, menu
 * input through PlayerInputManager.IsInputEnable is turned off, and it is turned back on when
 * focus leaves or the name is confirmed. Text submitted from the Steam keyboard comes back through
 * the callback registered in Start and is written into the field.
 */
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuRootDirectInput : MenuRoot
{
    public string CharaName
    {
        get
        {
            return inputField.text;
        }
        set
        {
            inputField.text = value;
        }
    }

    [SerializeField]
    TMP_InputField inputField = null;
    [SerializeField]
    MenuRoot nextMenuRoot = null;

    [SerializeField]
    TextMeshProUGUI directionText = null;

    public bool IsEnableNext = false;

    /// <summary>
    /// Set in Start; Steam calls OnGamepadTextInputDismissed through it when the on-screen keyboard
    /// closes.
    /// </summary>
    protected Callback<GamepadTextInputDismissed_t> m_GamepadTextInputDismissed;


    protected override void Start()
    {
        base.Start();
        // In the second localized line, {num} becomes the full-width digit ６, which matches the
        // 6-character limit OpenSteamDeckKeyboard passes to Steam.
        directionText.text = Localize.Get("NAME_INPUT1", Local.OTHER) + "\r\n" + Localize.Get("NAME_INPUT2", Local.OTHER).Replace("{num}", "６");

        m_GamepadTextInputDismissed = Callback<GamepadTextInputDismissed_t>.Create(OnGamepadTextInputDismissed);
    }

    public void InputDecideEvent()
    {
        // Does nothing unless this root is the active menu.
        if (MenuParent.CurrentMenuObj != this)
        {
            return;
        }

        // An empty name can't be confirmed, so the field stays editable.
        if (inputField.text == "")
        {
            return;
        }

        // Locks the field and gives input back to the menu before moving on, so later keystrokes
        // neither edit the name nor go to the field.
        inputField.readOnly = true;
        PlayerInputManager.IsInputEnable = true;
        AudioManager.PlayDecideSE();
        MenuParent.NextMenuRoot(this, nextMenuRoot);
        inputField.DeactivateInputField();
        EventSystem.current.SetSelectedGameObject(null);
    }

    public override void ChangeMenuRoot()
    {
        // Unlocks the field that InputDecideEvent left read-only, then focuses it again after
        // base.ChangeMenuRoot.
        inputField.readOnly = false;
        base.ChangeMenuRoot();
        inputField.ActivateInputField();
        OnSelectInput();
    }

    public override void InputCancel()
    {        
        MenuParent.CancelForce();
    }

    public void InputYes()
    {
        IsEnableNext = true;
    }

    public void OnSelectInput()
    {
        if (MenuParent.CurrentMenuObj != this)
        {
            return;
        }

        // Turns off menu input while the name is typed, so letters aren't also read as menu
        // commands. OnDeselectInput or InputDecideEvent turns it back on.
        PlayerInputManager.IsInputEnable = false;

        OpenSteamDeckKeyboard();
    }

    public void OnDeselectInput()
    {
        if (MenuParent.CurrentMenuObj != this)
        {
            return;
        }

        PlayerInputManager.IsInputEnable = true;
    }

    private void OpenSteamDeckKeyboard()
    {
        // The keyboard opens only when Steam is initialized and running on a Steam Deck; anywhere
        // else only the normal field is used.
        if (SteamManager.Initialized)
        {
            if (SteamUtils.IsSteamRunningOnSteamDeck())
            {
                string directText = Localize.Get("NAME_INPUT1", Local.OTHER) + " " + Localize.Get("NAME_INPUT2", Local.OTHER).Replace("{num}", "６");
                // Opens a single-line keyboard limited to 6 characters and pre-filled with the
                // current name.
                SteamUtils.ShowGamepadTextInput(EGamepadTextInputMode.k_EGamepadTextInputModeNormal, EGamepadTextInputLineMode.k_EGamepadTextInputLineModeSingleLine, directText, 6, CharaName);
            }
        }
    }

    private void OnGamepadTextInputDismissed(GamepadTextInputDismissed_t pCallback)
    {
        Debug.Log("[" + GamepadTextInputDismissed_t.k_iCallback + " - GamepadTextInputDismissed] - " + pCallback.m_bSubmitted + " -- " + pCallback.m_unSubmittedText + " -- " + pCallback.m_unAppID);

        // If the keyboard is closed without submitting, the field keeps its text.
        if (pCallback.m_bSubmitted)
        {
            uint length = SteamUtils.GetEnteredGamepadTextLength();
            Debug.Log("SteamUtils.GetEnteredGamepadTextLength() - " + length);

            // The buffer size is the submitted length plus one, leaving room for the terminating
            // null.
            bool returnValue = SteamUtils.GetEnteredGamepadTextInput(out string Text, pCallback.m_unSubmittedText + 1);
            Debug.Log("SteamUtils.GetEnteredGamepadTextInput(out Text, pCallback.m_unSubmittedText + 1) - " + returnValue + " -- " + Text);

            CharaName = Text;
        }
    }

    public void OnClickNo()
    {
        // Goes back two menu levels through MenuParent.
        MenuParent.CancelMulti(2);
        AudioManager.PlayDecideSE();
    }

    public void OnChangeInput()
    {
    }
}
