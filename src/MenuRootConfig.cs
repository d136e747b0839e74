/*
 * Config menu page in which left and right on the current item change the matching ConfigManager
 * setting and refresh that item's label. Moving the cursor recolors the labels and shows the
 * item's description. Items are matched by CurrentItem.content against the localization key
 * constants, so an item reacts only if its content equals one of those keys. Numbers are shown
 * full-width through ConvertToFullWidth, and toggles show the localized ON or OFF strings.
 */
using TMPro;
using UnityEngine;

public class MenuRootConfig : MenuRoot
{
    [SerializeField]
    private ConfigManager configManager;

    [SerializeField]
    private TextMeshProUGUI textControlDevice;
    [SerializeField]
    private TextMeshProUGUI textRetro;
    [SerializeField]
    private TextMeshProUGUI textBGM;
    [SerializeField]
    private TextMeshProUGUI textSE;
    [SerializeField]
    private TextMeshProUGUI textCursorSpeed;
    [SerializeField]
    private TextMeshProUGUI textBattleSpeed;
    [SerializeField]
    private TextMeshProUGUI textBattleRemember;
    [SerializeField]
    private TextMeshProUGUI textSwitchDecide;


    [SerializeField]
    private TextMeshKeyIcon textDescription;

    [SerializeField]
    private Color colorSelected;
    [SerializeField]
    private Color colorUnselected;

    /// <summary>
    /// These keys are also the item identifiers compared in both switch statements. Changing a
    /// value here requires the menu item's content to change as well.
    /// </summary>
    const string KEY_CONTORL_DEVICE = "MAINMENU_CONFIG7";
    const string KEY_RETRO_GRAPHIC = "MAINMENU_CONFIG1";
    const string KEY_BGM_VOLUME = "MAINMENU_CONFIG2";
    const string KEY_SE_VOLUME = "MAINMENU_CONFIG3";
    const string KEY_CURSOR_SPEED = "MAINMENU_CONFIG4";
    const string KEY_BATTLE_SPEED = "MAINMENU_CONFIG5";
    const string KEY_BATTLE_REMEMBER = "MAINMENU_CONFIG6";
    const string KEY_SWITCH_DECIDE = "MAINMENU_CONFIG17";
    const string KEY_SET_DEFAULT = "MAINMENU_CONFIG9";

    /// <summary>
    /// Each read looks the string up again, so the current language is used.
    /// </summary>
    string CONTORL_DEVICE => Localize.Get(KEY_CONTORL_DEVICE, Local.OTHER);
    string RETRO_GRAPHIC => Localize.Get(KEY_RETRO_GRAPHIC, Local.OTHER);
    string BGM_VOLUME => Localize.Get(KEY_BGM_VOLUME, Local.OTHER);
    string SE_VOLUME => Localize.Get(KEY_SE_VOLUME, Local.OTHER);
    string CURSOR_SPEED => Localize.Get(KEY_CURSOR_SPEED, Local.OTHER);
    string BATTLE_SPEED => Localize.Get(KEY_BATTLE_SPEED, Local.OTHER);
    string BATTLE_REMEMBER => Localize.Get(KEY_BATTLE_REMEMBER, Local.OTHER);
    string SWITCH_DECIDE => Localize.Get(KEY_SWITCH_DECIDE, Local.OTHER);
    string SET_DEFAULT => Localize.Get(KEY_SET_DEFAULT, Local.OTHER);

	public override void InputRight()
	{
        // Base behaviour runs first, then the current item's setting is stepped.
        base.InputRight();

        SettingConfig(true);
    }

	public override void InputLeft()
	{
        base.InputLeft();

        SettingConfig(false);

    }

    /// <summary>
    /// Colors are reset before the base switch, and UpdateText afterwards shows every stored value
    /// on entry.
    /// </summary>
    public override void ChangeMenuRoot()
    {
        ResetTextColor();

        base.ChangeMenuRoot();

        UpdateText();
    }

    /// <summary>
    /// Rewrites every label from ConfigManager, whereas SettingConfig refreshes only the one it
    /// changed.
    /// </summary>
    public void UpdateText()
    {
        textControlDevice.text = configManager.ControlDeviceName;
        textRetro.text = configManager.RetroGraphic ? Localize.Get("KEY_ON", Local.OTHER) : Localize.Get("KEY_OFF", Local.OTHER);
        textBGM.text = configManager.VolumeBGM.ToString().ConvertToFullWidth();
        textSE.text = configManager.VolumeSE.ToString().ConvertToFullWidth();
        textCursorSpeed.text = configManager.CursorSpeed.ToString().ConvertToFullWidth();
        textBattleSpeed.text = configManager.BattleSpeed.ToString().ConvertToFullWidth();
        textBattleRemember.text = configManager.IsRememberCommand ? Localize.Get("KEY_ON", Local.OTHER) : Localize.Get("KEY_OFF", Local.OTHER);
        textSwitchDecide.text = configManager.IsSwitchDecideKey ? Localize.Get("KEY_ON", Local.OTHER) : Localize.Get("KEY_OFF", Local.OTHER);

    }

    /// <summary>
    /// The decide sound plays on every press, including items with no case here, such as the
    /// set-default entry.
    /// </summary>
    void SettingConfig(bool right)
    {
        AudioManager.PlayDecideSE();

		switch (CurrentItem.content)
		{
			case KEY_CONTORL_DEVICE:
                // Steps through ControlDevice by position and wraps around. With three values,
                // right from 2 goes to 0 and left from 0 goes to 2. This relies on the enum values
                // running from 0 to count − 1.
                int index = (int)configManager.ControlDevice;
                if (right)
                {
                    index++;
                    if (index >= System.Enum.GetValues(typeof(ControlDevice)).Length) index = 0;
                }
                else
                {
                    index--;
                    if (index < 0) index = System.Enum.GetValues(typeof(ControlDevice)).Length - 1;
                }
                configManager.ControlDevice = (ControlDevice)index;
                textControlDevice.text = configManager.ControlDeviceName;

                break;
            case KEY_RETRO_GRAPHIC:

                // Toggles ignore the direction pressed. Left and right both flip the value.
                configManager.RetroGraphic = !configManager.RetroGraphic;
                textRetro.text = configManager.RetroGraphic ? Localize.Get("KEY_ON", Local.OTHER) : Localize.Get("KEY_OFF", Local.OTHER);

                break;
            case KEY_BGM_VOLUME:

                // Any range limit lives in ConfigManager's setter. The label reads back the stored
                // value rather than the requested one.
                if (right) configManager.VolumeBGM++;
                else configManager.VolumeBGM--;
                textBGM.text = configManager.VolumeBGM.ToString().ConvertToFullWidth();

                break;
            case KEY_SE_VOLUME:

                if (right) configManager.VolumeSE++;
                else configManager.VolumeSE--;
                textSE.text = configManager.VolumeSE.ToString().ConvertToFullWidth();

                break;
            case KEY_CURSOR_SPEED:

                if (right) configManager.CursorSpeed++;
                else configManager.CursorSpeed--;
                textCursorSpeed.text = configManager.CursorSpeed.ToString().ConvertToFullWidth();

                break;
            case KEY_BATTLE_SPEED:

                if (right) configManager.BattleSpeed++;
                else configManager.BattleSpeed--;
                textBattleSpeed.text = configManager.BattleSpeed.ToString().ConvertToFullWidth();

                break;
            case KEY_BATTLE_REMEMBER:

                configManager.IsRememberCommand = !configManager.IsRememberCommand;
                textBattleRemember.text = configManager.IsRememberCommand ? Localize.Get("KEY_ON", Local.OTHER) : Localize.Get("KEY_OFF", Local.OTHER);
                break;
            case KEY_SWITCH_DECIDE:

                // Unlike the other toggles, this also reruns SettingDescription so the description
                // is rebuilt after the change.
                configManager.IsSwitchDecideKey = !configManager.IsSwitchDecideKey;
                textSwitchDecide.text = configManager.IsSwitchDecideKey ? Localize.Get("KEY_ON", Local.OTHER) : Localize.Get("KEY_OFF", Local.OTHER);

                //OKとCANCELキーの配置を逆にする
                SettingDescription();
                break;


        }

    }

	/// <summary>
	/// On cursor movement, all labels are first returned to the unselected color, then
	/// SettingDescription highlights the one new item. The order matters because SettingDescription
	/// sets only one label.
	/// </summary>
	protected override void IndexSetting()
	{
        base.IndexSetting();

        ResetTextColor();
        SettingDescription();

    }

    /// <summary>
    /// The set-default item has no label here, so when it is selected nothing stays highlighted.
    /// </summary>
    void ResetTextColor()
    {
        textControlDevice.color = colorUnselected;
        textRetro.color = colorUnselected;
        textBGM.color = colorUnselected;
        textSE.color = colorUnselected;
        textCursorSpeed.color = colorUnselected;
        textBattleSpeed.color = colorUnselected;
        textBattleRemember.color = colorUnselected;
        textSwitchDecide.color = colorUnselected;
    }

	/// <summary>
	/// Chooses both the description text and the highlighted label for the current item.
	/// </summary>
	void SettingDescription()
	{
        switch (CurrentItem.content)
        {
            case KEY_CONTORL_DEVICE:
                textDescription.text = Localize.Get(KEY_SET_DEFAULT, Local.OTHER);
                textControlDevice.color = colorSelected;
                break;
            case KEY_RETRO_GRAPHIC:
                textDescription.text = Localize.Get("MAINMENU_CONFIG10", Local.OTHER);
                textRetro.color = colorSelected;
                break;
            case KEY_BGM_VOLUME:
                textDescription.text = Localize.Get("MAINMENU_CONFIG11", Local.OTHER);
                textBGM.color = colorSelected;
                break;
            case KEY_SE_VOLUME:
                textDescription.text = Localize.Get("MAINMENU_CONFIG12", Local.OTHER);
                textSE.color = colorSelected;
                break;
            case KEY_CURSOR_SPEED:
                textDescription.text = Localize.Get("MAINMENU_CONFIG13", Local.OTHER);
                textCursorSpeed.color = colorSelected;
                break;
            case KEY_BATTLE_SPEED:
                textDescription.text = Localize.Get("MAINMENU_CONFIG14", Local.OTHER);
                textBattleSpeed.color = colorSelected;
                break;
            case KEY_SET_DEFAULT:
                textDescription.text = Localize.Get("MAINMENU_CONFIG15", Local.OTHER);
                break;
            case KEY_BATTLE_REMEMBER:
                textDescription.text = Localize.Get("MAINMENU_CONFIG16", Local.OTHER);
                textBattleRemember.color = colorSelected;
                break;
            case KEY_SWITCH_DECIDE:
                textDescription.text = Localize.Get("MAINMENU_CONFIG18", Local.OTHER);
                textSwitchDecide.color = colorSelected;
                break;
            // Any other item clears the description.
            default:
                textDescription.text = "";
                break;
        }
    }

}
