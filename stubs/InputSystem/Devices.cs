// Stand-in for the Input System's devices and controls (UnityEngine.InputSystem: InputControl, InputDevice,
// Keyboard, Mouse, Joystick, Gamepad and the gamepad kinds; .Controls.KeyControl; .Utilities.ReadOnlyArray,
// Observable.CallOnce; InputSystem.onAnyButtonPress; package not available here).
// One keyboard is present (US layout); no gamepad, mouse or joystick.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputControl
    {
        private readonly InputDevice owner;

        internal InputControl(InputDevice owner, string displayName)
        {
            this.owner = owner;
            this.displayName = displayName;
        }

        public string displayName { get; }

        public InputDevice device => owner ?? (InputDevice)this;
    }

    public class InputDevice : InputControl
    {
        internal InputDevice(int deviceId, string displayName) : base(null, displayName)
        {
            this.deviceId = deviceId;
        }

        public int deviceId { get; }
    }

    public class Keyboard : InputDevice
    {
        private static readonly Keyboard keyboard = new Keyboard();

        private Keyboard() : base(1, "Keyboard")
        {
            // Only four keys exist on this keyboard, whereas the Input System's Keyboard has a
            // KeyControl for every key.
            qKey = new KeyControl(this, "Q");
            wKey = new KeyControl(this, "W");
            aKey = new KeyControl(this, "A");
            zKey = new KeyControl(this, "Z");
        }

        public static Keyboard current => keyboard;

        public KeyControl qKey { get; }

        public KeyControl wKey { get; }

        public KeyControl aKey { get; }

        public KeyControl zKey { get; }
    }

    public class Mouse : InputDevice
    {
        private Mouse() : base(0, "Mouse")
        {
        }
    }

    public class Joystick : InputDevice
    {
        private Joystick() : base(0, "Joystick")
        {
        }
    }

    public class Gamepad : InputDevice
    {
        protected Gamepad() : base(0, "Gamepad")
        {
        }

        /// <summary>
        /// This is always empty in this stub, whatever is attached, whereas the Input System lists
        /// every connected gamepad here.
        /// </summary>
        public static ReadOnlyArray<Gamepad> all => new ReadOnlyArray<Gamepad>(new Gamepad[0]);
    }

    public static class InputSystem
    {
        private static readonly AnyButtonPress anyButtonPress = new AnyButtonPress();

        public static IObservable<InputControl> onAnyButtonPress => anyButtonPress;

        // Called by InputHost when a key goes down: the observers see the keyboard.
        internal static void NotifyAnyButtonPress()
        {
            // Observers receive the keyboard device itself, whereas the Input System passes the
            // control of the button that went down, such as a KeyControl.
            anyButtonPress.Notify(Keyboard.current);
        }

        private sealed class AnyButtonPress : IObservable<InputControl>
        {
            private readonly List<IObserver<InputControl>> observers = new List<IObserver<InputControl>>();

            public IDisposable Subscribe(IObserver<InputControl> observer)
            {
                observers.Add(observer);
                return new Subscription(() => observers.Remove(observer));
            }

            public void Notify(InputControl control)
            {
                foreach (IObserver<InputControl> observer in observers.ToArray())
                {
                    observer.OnNext(control);
                }
            }
        }
    }

    internal sealed class Subscription : IDisposable
    {
        private Action dispose;

        public Subscription(Action dispose)
        {
            this.dispose = dispose;
        }

        public void Dispose()
        {
            dispose?.Invoke();
            dispose = null;
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class KeyControl : InputControl
    {
        internal KeyControl(InputDevice keyboard, string displayName) : base(keyboard, displayName)
        {
        }
    }
}

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<TValue>
    {
        private readonly TValue[] items;

        public ReadOnlyArray(TValue[] items)
        {
            this.items = items;
        }

        public int Count => items == null ? 0 : items.Length;

        public TValue this[int index] => items[index];
    }

    public static class Observable
    {
        // The action runs for the first value only, then the subscription ends.
        public static IDisposable CallOnce<TValue>(this IObservable<TValue> source, Action<TValue> action)
        {
            OnceObserver<TValue> observer = new OnceObserver<TValue>(action);
            observer.Subscription = source.Subscribe(observer);
            return observer.Subscription;
        }

        private sealed class OnceObserver<TValue> : IObserver<TValue>
        {
            private Action<TValue> action;

            public OnceObserver(Action<TValue> action)
            {
                this.action = action;
            }

            public IDisposable Subscription { get; set; }

            public void OnNext(TValue value)
            {
                Action<TValue> call = action;
                action = null;
                Subscription?.Dispose();
                call?.Invoke(value);
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
    }
}

namespace UnityEngine.InputSystem.XInput
{
    public class XInputController : Gamepad
    {
        private XInputController()
        {
        }
    }
}

namespace UnityEngine.InputSystem.DualShock
{
    public class DualShockGamepad : Gamepad
    {
        private DualShockGamepad()
        {
        }
    }
}

namespace UnityEngine.InputSystem.Switch
{
    public class SwitchProControllerHID : Gamepad
    {
        private SwitchProControllerHID()
        {
        }
    }
}
