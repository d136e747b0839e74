/*
 * Tracks which kind of gamepad last had a button pressed and exposes, through static members, the
 * matching prompt sprites and TextMeshPro sprite tags. Awake copies the inspector sprites into
 * static fields, so the static getters work without an instance; before any instance has awoken
 * they return null. When the gamepad action triggers, Update subscribes a one-shot listener for a
 * button press, and the control that listener stores is picked up the next time the action
 * triggers. The device class of that control sets the static DeviceIconGroup string, and every
 * getter switches on that string.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;

public class GamePadManager : MonoBehaviour
{
	[SerializeField] private Sprite keyIconSpriteDecideSW;
	[SerializeField] private Sprite keyIconSpriteDecideXbox;
	[SerializeField] private Sprite keyIconSpriteDecidePS;
	[SerializeField] private Sprite keyIconSpriteCancelSW;
	[SerializeField] private Sprite keyIconSpriteCancelXbox;
	[SerializeField] private Sprite keyIconSpriteCancelPS;
	[SerializeField] private Sprite keyIconSpriteMenuSW;
	[SerializeField] private Sprite keyIconSpriteMenuXbox;
	[SerializeField] private Sprite keyIconSpriteMenuPS;
	[SerializeField] private Sprite keyIconSpriteLookSW;
	[SerializeField] private Sprite keyIconSpriteLookXbox;
	[SerializeField] private Sprite keyIconSpriteLookPS;

	/// <summary>
	/// An unmatched group, including null before any detection or the Keyboard, Mouse and Joystick
	/// groups, falls back to the Switch sprite, as in the three getters below.
	/// </summary>
	public static Sprite KeyIconSpriteDecide
	{
		get
		{
			switch (DeviceIconGroup)
			{
				case "XInputController":
					return KeyIconSpriteDecideXbox;

				case "DualShockGamepad":
					return KeyIconSpriteDecidePS;

				case "SwitchProController":
					return KeyIconSpriteDecideSW;

				default:
					return KeyIconSpriteDecideSW;
			}
		}
	}

	public static Sprite KeyIconSpriteCancel
	{
		get
		{
			switch (DeviceIconGroup)
			{
				case "XInputController":
					return KeyIconSpriteCancelXbox;

				case "DualShockGamepad":
					return KeyIconSpriteCancelPS;

				case "SwitchProController":
					return KeyIconSpriteCancelSW;

				default:
					return KeyIconSpriteCancelSW;
			}
		}
	}

	public static Sprite KeyIconSpriteMenu
	{
		get
		{
			switch (DeviceIconGroup)
			{
				case "XInputController":
					return KeyIconSpriteMenuXbox;

				case "DualShockGamepad":
					return KeyIconSpriteMenuPS;

				case "SwitchProController":
					return KeyIconSpriteMenuSW;

				default:
					return KeyIconSpriteMenuSW;
			}
		}
	}

	public static Sprite KeyIconSpriteLook
	{
		get
		{
			switch (DeviceIconGroup)
			{
				case "XInputController":
					return KeyIconSpriteLookXbox;

				case "DualShockGamepad":
					return KeyIconSpriteLookPS;

				case "SwitchProController":
					return KeyIconSpriteLookSW;

				default:
					return KeyIconSpriteLookSW;
			}
		}
	}

	/// <summary>
	/// Filled in Awake from the serialized fields above. Another instance's Awake overwrites them.
	/// </summary>
	public static Sprite KeyIconSpriteDecideSW;
	public static Sprite KeyIconSpriteDecideXbox;
	public static Sprite KeyIconSpriteDecidePS;
	public static Sprite KeyIconSpriteCancelSW;
	public static Sprite KeyIconSpriteCancelXbox;
	public static Sprite KeyIconSpriteCancelPS;
	public static Sprite KeyIconSpriteMenuSW;
	public static Sprite KeyIconSpriteMenuXbox;
	public static Sprite KeyIconSpriteMenuPS;
	public static Sprite KeyIconSpriteLookSW;
	public static Sprite KeyIconSpriteLookXbox;
	public static Sprite KeyIconSpriteLookPS;

	/// <summary>
	/// Returns a sprite-asset index tag: Xbox uses 8 to 11, DualShock 4 to 7, and Switch and the
	/// fallback 0 to 3, in the order decide, cancel, menu, look. For example, after a DualShock
	/// press this returns "&lt;sprite=4&gt;". TextMeshKeyIcon writes these tags into its lists.
	/// </summary>
	public static string KeyIconTagDecide
	{
		get
		{
			switch (DeviceIconGroup)
			{
				case "XInputController":
					return "<sprite=8>";

				case "DualShockGamepad":
					return "<sprite=4>";

				case "SwitchProController":
					return "<sprite=0>";

				default:
					return "<sprite=0>";
			}
		}
	}

	public static string KeyIconTagCancel
	{
		get
		{
			switch (DeviceIconGroup)
			{
				case "XInputController":
					return "<sprite=9>";

				case "DualShockGamepad":
					return "<sprite=5>";

				case "SwitchProController":
					return "<sprite=1>";

				default:
					return "<sprite=1>";
			}
		}
	}

	public static string KeyIconTagMenu
	{
		get
		{
			switch (DeviceIconGroup)
			{
				case "XInputController":
					return "<sprite=10>";

				case "DualShockGamepad":
					return "<sprite=6>";

				case "SwitchProController":
					return "<sprite=2>";

				default:
					return "<sprite=2>";
			}
		}
	}

	public static string KeyIconTagLook
	{
		get
		{
			switch (DeviceIconGroup)
			{
				case "XInputController":
					return "<sprite=11>";

				case "DualShockGamepad":
					return "<sprite=7>";

				case "SwitchProController":
					return "<sprite=3>";

				default:
					return "<sprite=3>";
			}
		}
	}

	/// <summary>
	/// The action reports triggered only while enabled, so detection runs only while this component
	/// is enabled.
	/// </summary>
	private void OnEnable()
	{
		this._pressAnyKeyAction.Enable();
	}

	private void OnDisable()
	{
		this._pressAnyKeyAction.Disable();
	}

	private void Awake()
	{
		KeyIconSpriteDecideSW = this.keyIconSpriteDecideSW;
		KeyIconSpriteDecideXbox = this.keyIconSpriteDecideXbox;
		KeyIconSpriteDecidePS = this.keyIconSpriteDecidePS;
		KeyIconSpriteCancelSW = this.keyIconSpriteCancelSW;
		KeyIconSpriteCancelXbox = this.keyIconSpriteCancelXbox;
		KeyIconSpriteCancelPS = this.keyIconSpriteCancelPS;
		KeyIconSpriteMenuSW = this.keyIconSpriteMenuSW;
		KeyIconSpriteMenuXbox = this.keyIconSpriteMenuXbox;
		KeyIconSpriteMenuPS = this.keyIconSpriteMenuPS;
		KeyIconSpriteLookSW = this.keyIconSpriteLookSW;
		KeyIconSpriteLookXbox = this.keyIconSpriteLookXbox;
		KeyIconSpriteLookPS = this.keyIconSpriteLookPS;
	}

	private void Update()
	{
		if (this._pressAnyKeyAction.triggered)
		{
			// CallOnce fires on a later press event, not on the one already handled this frame, so
			// inputControl is usually still null below until a subsequent trigger. Each trigger
			// adds another one-shot subscription.
			InputSystem.onAnyButtonPress.CallOnce(delegate (InputControl ctrl)
			{
				this.inputControl = ctrl;
			});

			if (this.inputControl != null)
			{
				this.controller_deviceId = this.inputControl.device.deviceId;
				// Any device kind can end up here, because the listener catches the next press
				// from any device, not only gamepads.
				this.deviceIconGroup = this.GetDeviceIconGroup(this.inputControl.device);
				// The static copy is what every getter in this class reads.
				DeviceIconGroup = this.deviceIconGroup;
				// The loop only logs the group when the device is still listed in Gamepad.all; it
				// changes no state.
				if (this.deviceIconGroup == "XInputController" || this.deviceIconGroup == "DualShockGamepad" || this.deviceIconGroup == "SwitchProController")
				{
					for (int i = 0; i < Gamepad.all.Count; i++)
					{
						if (Gamepad.all[i].deviceId == this.controller_deviceId)
						{
							if (this.deviceIconGroup == "XInputController")
							{
								Debug.Log("XInputController");
							}

							if (this.deviceIconGroup == "DualShockGamepad")
							{
								Debug.Log("DualShockGamepad");
							}

							if (this.deviceIconGroup == "SwitchProController")
							{
								Debug.Log("SwitchProController");
							}
						}
					}
				}

				// Cleared so the same control is not handled again on the next trigger.
				this.inputControl = null;
			}
		}
	}

	/// <summary>
	/// Maps the device's runtime class to a group string. Devices of none of the listed classes
	/// give null, which the getters treat like Switch.
	/// </summary>
	private string GetDeviceIconGroup(InputDevice device)
	{
		var group = device switch
		{
			Keyboard => "Keyboard",
			Mouse => "Mouse",
			Joystick => "Joystick",
			UnityEngine.InputSystem.XInput.XInputController => "XInputController",
			UnityEngine.InputSystem.DualShock.DualShockGamepad => "DualShockGamepad",
			UnityEngine.InputSystem.Switch.SwitchProControllerHID => "SwitchProController",
			_ => null
		};
		return group;
	}

	private InputControl inputControl;
	private string deviceIconGroup;
	/// <summary>
	/// Bound to every gamepad button, so detection starts only from a gamepad press.
	/// </summary>
	private InputAction _pressAnyKeyAction = new InputAction(binding: "<Gamepad>/<Button>", type: InputActionType.PassThrough, interactions: "Press");
	public static string DeviceIconGroup;

	/// <summary>
	/// Id of the last detected device, used only for the Gamepad.all lookup in Update.
	/// </summary>
	int controller_deviceId;
}
