// Stand-in for the Input System's actions (UnityEngine.InputSystem: PlayerInput, InputActionMap, InputAction,
// InputActionType; package not available here). Actions read the keys that InputHost sets.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        PassThrough,
    }

    public class InputAction
    {
        // The player's actions, by name, and the key each one reads ("Move" reads the four directions).
        private static readonly Dictionary<string, string> PlayerActionKeys = new Dictionary<string, string>
        {
            { "Decide", "decide" }, { "Cancel", "cancel" }, { "Menu", "menu" }, { "Look", "look" }, { "Left", "l" }, { "Right", "r" },
        };

        private readonly string binding;
        private readonly string key;        // a player action's key, or null
        private readonly bool isMove;
        private readonly PlayerInput owner; // the PlayerInput whose map holds this action, or null
        private bool actionEnabled;

        public InputAction(InputActionType type = default, string binding = null, string interactions = null)
        {
            this.binding = binding;
        }

        internal InputAction(string name, PlayerInput owner)
        {
            this.owner = owner;
            isMove = name == "Move";
            if (!isMove && !PlayerActionKeys.TryGetValue(name, out key))
            {
                throw new ArgumentException("No action '" + name + "' in the player's action map.");
            }
        }

        public void Enable()
        {
            actionEnabled = true;
        }

        public void Disable()
        {
            actionEnabled = false;
        }

        // A player action follows its PlayerInput (enabled and active); another action its Enable/Disable.
        private bool Live => owner != null ? owner.enabled && owner.gameObject.activeInHierarchy : actionEnabled;

        // Went down in this frame.
        public bool triggered
        {
            get
            {
                if (!Live) return false;
                if (owner == null) return binding == "<Keyboard>/anyKey" && InputHost.AnyTriggered(); // no gamepad here
                if (isMove) return InputHost.Direction() != Vector2.zero && (InputHost.Triggered("up") || InputHost.Triggered("down") || InputHost.Triggered("left") || InputHost.Triggered("right"));
                return InputHost.Triggered(key);
            }
        }

        public bool IsPressed()
        {
            if (!Live || owner == null) return false;
            if (isMove) return InputHost.Direction() != Vector2.zero;
            return InputHost.IsDown(key);
        }

        public TValue ReadValue<TValue>() where TValue : struct
        {
            // Only the Move action has a value here (a Vector2).
            if (typeof(TValue) != typeof(Vector2)) return default;
            return (TValue)(object)(Live && isMove ? InputHost.Direction() : Vector2.zero);
        }
    }

    public class InputActionMap
    {
        private readonly PlayerInput owner;
        private readonly Dictionary<string, InputAction> actions = new Dictionary<string, InputAction>();

        internal InputActionMap(PlayerInput owner)
        {
            this.owner = owner;
        }

        public InputAction this[string actionNameOrId]
        {
            get
            {
                InputAction action;
                if (!actions.TryGetValue(actionNameOrId, out action))
                {
                    action = new InputAction(actionNameOrId, owner);
                    actions[actionNameOrId] = action;
                }
                return action;
            }
        }
    }

    // The player's input component: its action map holds Move, Decide, Cancel, Menu, Look, Left and Right.
    public class PlayerInput : MonoBehaviour
    {
        [System.NonSerialized] private InputActionMap map;

        public InputActionMap currentActionMap => map ??= new InputActionMap(this);
    }
}
