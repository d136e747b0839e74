/*
 * Exposes one scene PlayerInput through static properties so that any code can query the named
 * actions of its current action map. Awake stores the reference, and each button query returns
 * false while the component is disabled. Decide and Cancel follow GameManager.IsSwitchDecideKey:
 * when it is set, each reads the other's action, so callers get the swapped meaning without
 * checking the flag.
 */
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// キーボード操作とアクションの決め打ち
/// </summary>
public class PlayerInputManager : MonoBehaviour
{
    [SerializeField] private PlayerInput playerInput;
    private static PlayerInput player_input;

    /// <summary>
    /// These strings must match action names in the current action map, because each query indexes
    /// the map by name.
    /// </summary>
    public static readonly string INPUT_MOVE = "Move";
    public static readonly string INPUT_DECIDE = "Decide";
    public static readonly string INPUT_CANCEL = "Cancel";
    public static readonly string INPUT_MENU = "Menu";
    public static readonly string INPUT_LOOK = "Look";
    public static readonly string INPUT_LEFT = "Left";
    public static readonly string INPUT_RIGHT = "Right";

    //全体プレイヤー入力の有効/無効
    public static bool IsInputEnable { 
        // Toggles the whole PlayerInput component, so all the button queries below turn false
        // together; InputKeyDirection is read without this check.
        get => player_input.enabled;
        set => player_input.enabled = value;
    }

    //入力キーベクター
    public static Vector2 InputKeyDirection { get => player_input.currentActionMap[INPUT_MOVE].ReadValue<Vector2>(); }

    //決定キーの入力取得
    public static bool DecideTriggered
    {
        // triggered is true only in the frame the action fires, while IsPressed reports a held
        // control; each key below offers both forms.
        get
        {
            if (GameManager.IsSwitchDecideKey)
            {
                return IsInputEnable && player_input.currentActionMap[INPUT_CANCEL].triggered;
            }
            return IsInputEnable && player_input.currentActionMap[INPUT_DECIDE].triggered;
        }
    }

    public static bool DecideIsPressed
    {
        get
        {
            if (GameManager.IsSwitchDecideKey)
            {
                return IsInputEnable && player_input.currentActionMap[INPUT_CANCEL].IsPressed();
            }
            return IsInputEnable && player_input.currentActionMap[INPUT_DECIDE].IsPressed();
        }
    }

    //ｷｬﾝｾﾙｷｰの入力取得
    public static bool CancelTriggered
    {
        get
        {
            if (GameManager.IsSwitchDecideKey)
            {
                return IsInputEnable && player_input.currentActionMap[INPUT_DECIDE].triggered;
            }

            return IsInputEnable && player_input.currentActionMap[INPUT_CANCEL].triggered;
        }
    }

    public static bool CancelIsPressed
    {
        get
        {
            if (GameManager.IsSwitchDecideKey)
            {
                return IsInputEnable && player_input.currentActionMap[INPUT_DECIDE].IsPressed();
            }

            return IsInputEnable && player_input.currentActionMap[INPUT_CANCEL].IsPressed();
        }
    }

    //メニューキーの入力取得
    public static bool MenuTriggered { get => IsInputEnable && player_input.currentActionMap[INPUT_MENU].triggered; }
    /// <summary>
    /// Menu, Look, Left and Right are never swapped.
    /// </summary>
    public static bool MenuIsPressed { get => IsInputEnable && player_input.currentActionMap[INPUT_MENU].IsPressed(); }

    //見回しキーの入力取得
    public static bool LookTriggered { get => IsInputEnable && player_input.currentActionMap[INPUT_LOOK].triggered; }
    public static bool LookIsPressed { get => IsInputEnable && player_input.currentActionMap[INPUT_LOOK].IsPressed(); }

    //LRキーの入力取得
    public static bool LeftTriggered { get => IsInputEnable && player_input.currentActionMap[INPUT_LEFT].triggered; }
    public static bool LeftIsPressed { get => IsInputEnable && player_input.currentActionMap[INPUT_LEFT].IsPressed(); }

    public static bool RightTriggered { get => IsInputEnable && player_input.currentActionMap[INPUT_RIGHT].triggered; }
    public static bool RightIsPressed { get => IsInputEnable && player_input.currentActionMap[INPUT_RIGHT].IsPressed(); }



    /// <summary>
    /// Every static getter dereferences the reference stored here, so they throw before an
    /// instance's Awake has run, and a second instance's Awake replaces the reference.
    /// </summary>
    void Awake()
    {
        player_input = playerInput;
    }


}
