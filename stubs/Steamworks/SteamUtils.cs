// Stand-in for Steam's callbacks, gamepad text input, user stats and DLC ownership (Steamworks.NET).
// The host answers an open text input with DismissGamepadTextInput, which runs the dismissed callbacks.
// A DLC is never owned unless a test's own call sets it owned.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong id)
        {
            m_SteamID = id;
        }
    }

    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint id)
        {
            m_AppId = id;
        }
    }

    public struct GamepadTextInputDismissed_t
    {
        public bool m_bSubmitted;
    }

    public enum EGamepadTextInputMode
    {
        k_EGamepadTextInputModeNormal
    }

    public enum EGamepadTextInputLineMode
    {
        k_EGamepadTextInputLineModeMultipleLines
    }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private static readonly List<Callback<T>> mCallbacks = new List<Callback<T>>();
        private readonly DispatchDelegate mFunc;

        private Callback(DispatchDelegate func)
        {
            mFunc = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            var callback = new Callback<T>(func);
            mCallbacks.Add(callback);
            return callback;
        }

        internal static void Dispatch(T param)
        {
            foreach (Callback<T> callback in mCallbacks.ToArray())
            {
                callback.mFunc(param);
            }
        }
    }

    public static class SteamUtils
    {
        private static string mEnteredText;

        /// <summary>The description of the open text input, or null when none is open.</summary>
        public static string OpenTextInputDescription { get; private set; }

        public static bool ShowGamepadTextInput(EGamepadTextInputMode eInputMode, EGamepadTextInputLineMode eLineInputMode, string pchDescription, uint unCharMax, string pchExistingText)
        {
            OpenTextInputDescription = pchDescription;
            return true;
        }

        // The host's call: the user closes the input, with or without submitting the text.
        public static void DismissGamepadTextInput(bool submitted, string text)
        {
            OpenTextInputDescription = null;
            mEnteredText = submitted ? text : null;
            Callback<GamepadTextInputDismissed_t>.Dispatch(new GamepadTextInputDismissed_t { m_bSubmitted = submitted });
        }

        public static bool GetEnteredGamepadTextInput(out string pchText, uint cchText)
        {
            pchText = mEnteredText ?? "";
            if (pchText.Length > cchText)
            {
                pchText = pchText.Substring(0, (int)cchText);
            }
            return mEnteredText != null;
        }
    }

    /// <summary>The signed-in user: one fixed local account.</summary>
    public static class SteamUser
    {
        public static CSteamID GetSteamID() => new CSteamID(1);
    }

    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> mStats = new Dictionary<string, int>();

        // The host's call: the stat as Steam holds it for that user.
        public static void SetUserStat(CSteamID steamIDUser, string pchName, int nData) => mStats[steamIDUser.m_SteamID + "/" + pchName] = nData;

        public static bool GetUserStat(CSteamID steamIDUser, string pchName, out int pData)
        {
            return mStats.TryGetValue(steamIDUser.m_SteamID + "/" + pchName, out pData);
        }
    }

    public static class SteamApps
    {
        private static readonly HashSet<uint> mOwned = new HashSet<uint>();

        // Only a test's own call may mark a DLC owned; nothing in the program or the host does.
        internal static void SetDlcInstalledForTest(AppId_t appID, bool owned)
        {
            if (owned)
            {
                mOwned.Add(appID.m_AppId);
            }
            else
            {
                mOwned.Remove(appID.m_AppId);
            }
        }

        public static bool BIsDlcInstalled(AppId_t appID) => mOwned.Contains(appID.m_AppId);
    }
}
