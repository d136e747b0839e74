// Stand-in for Steamworks.NET (namespace Steamworks) and its SteamManager sample component (package not
// available here). Steam does not run here: SteamManager.Initialized is false, every call reports failure or
// nothing, and no callback is ever dispatched, so the Steam-only paths stay off.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized => false;
}

namespace Steamworks
{
    public enum EGamepadTextInputMode
    {
        k_EGamepadTextInputModeNormal,
    }

    public enum EGamepadTextInputLineMode
    {
        k_EGamepadTextInputLineModeSingleLine,
    }

    public struct AppId_t
    {
        public uint m_AppId;

        public override string ToString() => m_AppId.ToString();
    }

    public struct GamepadTextInputDismissed_t
    {
        public const int k_iCallback = 0; // no Steam callback numbers here
        public bool m_bSubmitted;
        public uint m_unSubmittedText;
        public AppId_t m_unAppID;
    }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private Callback()
        {
        }

        // Without Steam the handler is never called, so it is not kept.
        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>();
        }
    }

    public static class SteamUtils
    {
        public static bool IsSteamRunningOnSteamDeck() => false;

        public static string GetSteamUILanguage() => "";

        public static bool ShowGamepadTextInput(EGamepadTextInputMode eInputMode, EGamepadTextInputLineMode eLineInputMode, string pchDescription, uint unCharMax, string pchExistingText) => false;

        public static uint GetEnteredGamepadTextLength() => 0;

        public static bool GetEnteredGamepadTextInput(out string pchText, uint cchText)
        {
            pchText = "";
            return false;
        }
    }

    public static class SteamUserStats
    {
        public static bool RequestCurrentStats() => false;

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            return false;
        }

        public static bool SetAchievement(string pchName) => false;

        public static bool StoreStats() => false;
    }
}
