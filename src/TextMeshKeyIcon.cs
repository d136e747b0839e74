/*
 * Renders text with key placeholders such as {↑} or {決} as inline sprite tags chosen by control
 * device, keyboard layout and the decide/cancel swap setting. Placeholders are first reduced to
 * single marker characters and kept in the invisible textHide label, which backs the text
 * property. The markers are then replaced with entries from inspector lists indexed by
 * GameManager.ControlDevice, and the result goes to the visible textOpen label. Text is rebuilt
 * only when the text property is set and on each enable, so the icons follow a device change only
 * then.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TextMeshKeyIcon : MonoBehaviour
{
	enum KeyboardArrangement { QWERTY, AZERTY, QWERTZ }
	/// <summary>
	/// Set from the current keyboard at the start of each UpdateText; it decides whether the FR or
	/// DE lists are used.
	/// </summary>
	KeyboardArrangement arrangement;
	public const float SIZE_FONT = 10;
	public const float SPACE_FONT = 1;
	[SerializeField] private GameObject IconPrefab;
	/// <summary>
	/// Marker characters the placeholders collapse to. Any of these characters already in the input
	/// text are also turned into icons.
	/// </summary>
	public const char KEY_CHAR_TOP = '↑';
	public const char KEY_CHAR_BOTTOM = '↓';
	public const char KEY_CHAR_RIGHT = '→';
	public const char KEY_CHAR_LEFT = '←';
	public const char KEY_CHAR_DECIDE = '○';
	public const char KEY_CHAR_CANCEL = '×';
	public const char KEY_CHAR_MENU = '△';
	public const char KEY_CHAR_LOOK = '□';
	public const char KEY_CHAR_R = '®';
	public const char KEY_CHAR_L = 'ℓ';
	public const string KEY_STR_TOP = "{↑}";
	public const string KEY_STR_BOTTOM = "{↓}";
	public const string KEY_STR_RIGHT = "{→}";
	public const string KEY_STR_LEFT = "{←}";
	public const string KEY_STR_DECIDE = "{決}";
	public const string KEY_STR_CANCEL = "{戻}";
	public const string KEY_STR_MENU = "{設}";
	public const string KEY_STR_LOOK = "{見}";
	public const string KEY_STR_R = "{右}";
	public const string KEY_STR_L = "{左}";
	/// <summary>
	/// Each list is indexed by (int)GameManager.ControlDevice, so it needs an entry at every index
	/// that value can take. Element 0 of the decide, cancel, menu and look lists is overwritten on
	/// every update.
	/// </summary>
	[SerializeField] private List<string> keyIconTagTop;
	[SerializeField] private List<string> keyIconTagBottom;
	[SerializeField] private List<string> keyIconTagRight;
	[SerializeField] private List<string> keyIconTagLeft;
	[SerializeField] private List<string> keyIconTagDecide;
	[SerializeField] private List<string> keyIconTagCancel;
	[SerializeField] private List<string> keyIconTagMenu;
	[SerializeField] private List<string> keyIconTagLook;
	[SerializeField] private List<string> keyIconTagR;
	[SerializeField] private List<string> keyIconTagL;
	/// <summary>
	/// Alternatives used for AZERTY or QWERTZ keyboards when the device is not the gamepad.
	/// </summary>
	[SerializeField] private List<string> keyIconTagTopFR;
	[SerializeField] private List<string> keyIconTagLeftFR;
	[SerializeField] private List<string> keyIconTagDecideFR;
	[SerializeField] private List<string> keyIconTagLFR;
	[SerializeField] private List<string> keyIconTagDecideDE;

	/// <summary>
	/// Only top, left, decide and L switch lists by layout: to the FR lists on AZERTY and, for
	/// decide only, to the DE list on QWERTZ, both only when the device is not the gamepad.
	/// </summary>
	private List<string> KeyIconTagTop
	{
		get
		{
			if (arrangement == KeyboardArrangement.AZERTY && GameManager.ControlDevice != ControlDevice.GamePad)
			{
				return keyIconTagTopFR;
			}
			return keyIconTagTop;
		}
	}
	private List<string> KeyIconTagBottom
	{
		get
		{
			return keyIconTagBottom;
		}
	}
	private List<string> KeyIconTagRight
	{
		get
		{
			return keyIconTagRight;
		}
	}
	private List<string> KeyIconTagLeft
	{
		get
		{
			if (arrangement == KeyboardArrangement.AZERTY && GameManager.ControlDevice != ControlDevice.GamePad)
			{
				return keyIconTagLeftFR;
			}
			return keyIconTagLeft;
		}
	}
	private List<string> KeyIconTagDecide
	{
		get
		{
			if(arrangement == KeyboardArrangement.AZERTY && GameManager.ControlDevice != ControlDevice.GamePad)
			{
				return keyIconTagDecideFR;
			}
			if(arrangement == KeyboardArrangement.QWERTZ && GameManager.ControlDevice != ControlDevice.GamePad)
			{
				return keyIconTagDecideDE;
			}
			return keyIconTagDecide;
		}
	}
	private List<string> KeyIconTagCancel
	{
		get
		{
			return keyIconTagCancel;
		}
	}
	private List<string> KeyIconTagMenu
	{
		get
		{
			return keyIconTagMenu;
		}
	}
	private List<string> KeyIconTagLook
	{
		get
		{
			return keyIconTagLook;
		}
	}
	private List<string> KeyIconTagR
	{
		get
		{
			return keyIconTagR;
		}
	}
	private List<string> KeyIconTagL
	{
		get
		{
			if(arrangement == KeyboardArrangement.AZERTY && GameManager.ControlDevice != ControlDevice.GamePad)
			{
				return keyIconTagLFR;
			}
			return keyIconTagL;
		}
	}

	[SerializeField] private TextMeshProUGUI textHide;
	[SerializeField] private TextMeshProUGUI textOpen;

	private List<GameObject> keyIcons = new List<GameObject>();

	/// <summary>
	/// Reading returns the marker form held in textHide, not the assigned string; for example,
	/// setting "{決} OK" reads back as "○ OK". Setting it rebuilds both labels.
	/// </summary>
	public string text
	{
		get { return textHide.text;  }
		set { UpdateText(value); }
	}

	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnEnable()
	{
		// textHide may hold markers or raw placeholders; UpdateText accepts both, so running it
		// again gives the same result.
		UpdateText(textHide.text);
	}

	void UpdateText(string txt)
	{
		UpdateKeyboardArragement();
		string str = txt;
		// The collapsed marker form is what textHide keeps and what the tag pass below searches
		// for.
		str = str.Replace(KEY_STR_TOP, KEY_CHAR_TOP.ToString());
		str = str.Replace(KEY_STR_BOTTOM, KEY_CHAR_BOTTOM.ToString());
		str = str.Replace(KEY_STR_RIGHT, KEY_CHAR_RIGHT.ToString());
		str = str.Replace(KEY_STR_LEFT, KEY_CHAR_LEFT.ToString());
		str = str.Replace(KEY_STR_DECIDE, KEY_CHAR_DECIDE.ToString());
		str = str.Replace(KEY_STR_CANCEL, KEY_CHAR_CANCEL.ToString());
		str = str.Replace(KEY_STR_MENU, KEY_CHAR_MENU.ToString());
		str = str.Replace(KEY_STR_LOOK, KEY_CHAR_LOOK.ToString());
		str = str.Replace(KEY_STR_R, KEY_CHAR_R.ToString());
		str = str.Replace(KEY_STR_L, KEY_CHAR_L.ToString());
		textHide.text = str;
		// Alpha 0 hides textHide without disabling it, while textOpen shows the icons.
		textHide.color = new Color(textHide.color.r, textHide.color.g, textHide.color.b, 0);

		// Gamepad tags follow the last detected gamepad type. For example, after a DualShock press
		// keyIconTagDecide[0] becomes "<sprite=4>". The FR and DE lists are not touched.
		keyIconTagDecide[0] = GamePadManager.KeyIconTagDecide;
		keyIconTagCancel[0] = GamePadManager.KeyIconTagCancel;
		keyIconTagMenu[0] = GamePadManager.KeyIconTagMenu;
		keyIconTagLook[0] = GamePadManager.KeyIconTagLook;

		// Each marker becomes the tag at index (int)GameManager.ControlDevice of its list; an
		// index past the end of a list throws.
		str = str.Replace(KEY_CHAR_TOP.ToString(), KeyIconTagTop[(int)GameManager.ControlDevice]);
		str = str.Replace(KEY_CHAR_BOTTOM.ToString(), KeyIconTagBottom[(int)GameManager.ControlDevice]);
		str = str.Replace(KEY_CHAR_RIGHT.ToString(), KeyIconTagRight[(int)GameManager.ControlDevice]);
		str = str.Replace(KEY_CHAR_LEFT.ToString(), KeyIconTagLeft[(int)GameManager.ControlDevice]);
		str = str.Replace(KEY_CHAR_MENU.ToString(), KeyIconTagMenu[(int)GameManager.ControlDevice]);
		str = str.Replace(KEY_CHAR_LOOK.ToString(), KeyIconTagLook[(int)GameManager.ControlDevice]);
		str = str.Replace(KEY_CHAR_R.ToString(), KeyIconTagR[(int)GameManager.ControlDevice]);
		str = str.Replace(KEY_CHAR_L.ToString(), KeyIconTagL[(int)GameManager.ControlDevice]);
		// With the swap setting on, the decide marker shows the cancel icon and the cancel marker
		// shows the decide icon.
		if (GameManager.IsSwitchDecideKey)
		{
			str = str.Replace(KEY_CHAR_DECIDE.ToString(), KeyIconTagCancel[(int)GameManager.ControlDevice]);
			str = str.Replace(KEY_CHAR_CANCEL.ToString(), KeyIconTagDecide[(int)GameManager.ControlDevice]);
		}
		else
		{
			str = str.Replace(KEY_CHAR_DECIDE.ToString(), KeyIconTagDecide[(int)GameManager.ControlDevice]);
			str = str.Replace(KEY_CHAR_CANCEL.ToString(), KeyIconTagCancel[(int)GameManager.ControlDevice]);
		}
		textOpen.text = str;
	}

	/// <summary>
	/// Reads the key display names of the current keyboard. Q showing A, W showing Z, A showing Q
	/// and Z showing W means AZERTY; otherwise Z showing Y means QWERTZ. Anything else, including
	/// no keyboard, where every comparison is false, is QWERTY.
	/// </summary>
	void UpdateKeyboardArragement()
	{
		if (UnityEngine.InputSystem.Keyboard.current?.qKey.displayName == "A" && UnityEngine.InputSystem.Keyboard.current?.wKey.displayName == "Z" && UnityEngine.InputSystem.Keyboard.current?.aKey.displayName == "Q" && UnityEngine.InputSystem.Keyboard.current?.zKey.displayName == "W")
		{
			arrangement = KeyboardArrangement.AZERTY;
		}
		else if (UnityEngine.InputSystem.Keyboard.current?.zKey.displayName == "Y")
		{
			arrangement = KeyboardArrangement.QWERTZ;
		}
		else
		{
			arrangement = KeyboardArrangement.QWERTY;
		}
	}
}
