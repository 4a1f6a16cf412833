// Stand-in for Steam's controller interface (Steamworks.NET's SteamController): no controller is
// connected until the host connects one; a connected controller reports the action states the host
// sets; action set, action and origin handles are stable per name.
using System.Collections.Generic;

namespace Steamworks
{
    public static class Constants
    {
        public const int STEAM_CONTROLLER_MAX_COUNT = 16;
        public const int STEAM_CONTROLLER_MAX_ORIGINS = 8;
    }

    public struct ControllerHandle_t
    {
        public ulong m_ControllerHandle;
    }

    public struct ControllerActionSetHandle_t
    {
        public ulong m_ControllerActionSetHandle;
    }

    public struct ControllerDigitalActionHandle_t
    {
        public ulong m_ControllerDigitalActionHandle;
    }

    public struct ControllerAnalogActionHandle_t
    {
        public ulong m_ControllerAnalogActionHandle;
    }

    public struct ControllerDigitalActionData_t
    {
        public byte bState;
        public byte bActive;
    }

    public struct ControllerAnalogActionData_t
    {
        public float x;
        public float y;
        public byte bActive;
    }

    public enum EControllerActionOrigin
    {
        k_EControllerActionOrigin_None,
        k_EControllerActionOrigin_A,
        k_EControllerActionOrigin_B,
        k_EControllerActionOrigin_X,
        k_EControllerActionOrigin_Y,
        k_EControllerActionOrigin_LeftBumper,
        k_EControllerActionOrigin_RightBumper,
        k_EControllerActionOrigin_LeftGrip,
        k_EControllerActionOrigin_RightGrip,
        k_EControllerActionOrigin_Start,
        k_EControllerActionOrigin_Back,
        k_EControllerActionOrigin_LeftPad_Touch,
        k_EControllerActionOrigin_LeftPad_Swipe,
        k_EControllerActionOrigin_LeftPad_Click,
        k_EControllerActionOrigin_LeftPad_DPadNorth,
        k_EControllerActionOrigin_LeftPad_DPadSouth,
        k_EControllerActionOrigin_LeftPad_DPadWest,
        k_EControllerActionOrigin_LeftPad_DPadEast,
        k_EControllerActionOrigin_RightPad_Touch,
        k_EControllerActionOrigin_RightPad_Swipe,
        k_EControllerActionOrigin_RightPad_Click,
        k_EControllerActionOrigin_RightPad_DPadNorth,
        k_EControllerActionOrigin_RightPad_DPadSouth,
        k_EControllerActionOrigin_RightPad_DPadWest,
        k_EControllerActionOrigin_RightPad_DPadEast,
        k_EControllerActionOrigin_LeftTrigger_Pull,
        k_EControllerActionOrigin_LeftTrigger_Click,
        k_EControllerActionOrigin_RightTrigger_Pull,
        k_EControllerActionOrigin_RightTrigger_Click,
        k_EControllerActionOrigin_LeftStick_Move,
        k_EControllerActionOrigin_LeftStick_Click,
        k_EControllerActionOrigin_LeftStick_DPadNorth,
        k_EControllerActionOrigin_LeftStick_DPadSouth,
        k_EControllerActionOrigin_LeftStick_DPadWest,
        k_EControllerActionOrigin_LeftStick_DPadEast,
        k_EControllerActionOrigin_Gyro_Move,
        k_EControllerActionOrigin_Gyro_Pitch,
        k_EControllerActionOrigin_Gyro_Yaw,
        k_EControllerActionOrigin_Gyro_Roll,
        k_EControllerActionOrigin_Count,
    }

    public static class SteamController
    {
        private static readonly Dictionary<string, ulong> mHandles = new Dictionary<string, ulong>();
        private static readonly Dictionary<ulong, ControllerDigitalActionData_t> mDigital = new Dictionary<ulong, ControllerDigitalActionData_t>();
        private static readonly Dictionary<ulong, ControllerAnalogActionData_t> mAnalog = new Dictionary<ulong, ControllerAnalogActionData_t>();
        private static readonly Dictionary<ulong, EControllerActionOrigin[]> mOrigins = new Dictionary<ulong, EControllerActionOrigin[]>();
        private static bool mbConnected;

        /// <summary>The action set last activated on the controller.</summary>
        internal static ControllerActionSetHandle_t ActiveActionSet { get; private set; }

        private static ulong Handle(string name)
        {
            if (!mHandles.TryGetValue(name, out ulong handle))
            {
                mHandles[name] = handle = (ulong)mHandles.Count + 1;
            }
            return handle;
        }

        // The host's calls: plug a controller in or out, press an action, move a stick, bind origins.
        public static void Connect(bool connected) => mbConnected = connected;

        public static void SetDigitalAction(string actionName, bool pressed, bool active = true) =>
            mDigital[Handle(actionName)] = new ControllerDigitalActionData_t { bState = (byte)(pressed ? 1 : 0), bActive = (byte)(active ? 1 : 0) };

        public static void SetAnalogAction(string actionName, float x, float y, bool active = true) =>
            mAnalog[Handle(actionName)] = new ControllerAnalogActionData_t { x = x, y = y, bActive = (byte)(active ? 1 : 0) };

        public static void SetActionOrigins(string actionName, params EControllerActionOrigin[] origins) => mOrigins[Handle(actionName)] = origins;

        /// <summary>
        /// Always returns true and starts nothing, whereas Steamworks.NET's Init can return false
        /// when the controller interface fails to start.
        /// </summary>
        public static bool Init()
        {
            return true;
        }

        public static bool Shutdown()
        {
            mbConnected = false;
            mDigital.Clear();
            mAnalog.Clear();
            mOrigins.Clear();
            return true;
        }

        /// <summary>
        /// Reports at most one controller, always with handle 1, whereas Steamworks.NET fills in a
        /// handle for every connected controller.
        /// </summary>
        public static int GetConnectedControllers(ControllerHandle_t[] handlesOut)
        {
            if (!mbConnected)
            {
                return 0;
            }
            handlesOut[0] = new ControllerHandle_t { m_ControllerHandle = 1 };
            return 1;
        }

        public static ControllerActionSetHandle_t GetActionSetHandle(string pszActionSetName) => new ControllerActionSetHandle_t { m_ControllerActionSetHandle = Handle(pszActionSetName) };

        public static void ActivateActionSet(ControllerHandle_t controllerHandle, ControllerActionSetHandle_t actionSetHandle) => ActiveActionSet = actionSetHandle;

        public static ControllerDigitalActionHandle_t GetDigitalActionHandle(string pszActionName) => new ControllerDigitalActionHandle_t { m_ControllerDigitalActionHandle = Handle(pszActionName) };

        public static ControllerAnalogActionHandle_t GetAnalogActionHandle(string pszActionName) => new ControllerAnalogActionHandle_t { m_ControllerAnalogActionHandle = Handle(pszActionName) };

        /// <summary>
        /// The controller handle is ignored, so every controller would read the same host-set
        /// state; in Steamworks.NET, each controller reports its own.
        /// </summary>
        public static ControllerDigitalActionData_t GetDigitalActionData(ControllerHandle_t controllerHandle, ControllerDigitalActionHandle_t digitalActionHandle)
        {
            mDigital.TryGetValue(digitalActionHandle.m_ControllerDigitalActionHandle, out ControllerDigitalActionData_t data);
            return mbConnected ? data : default(ControllerDigitalActionData_t);
        }

        public static ControllerAnalogActionData_t GetAnalogActionData(ControllerHandle_t controllerHandle, ControllerAnalogActionHandle_t analogActionHandle)
        {
            mAnalog.TryGetValue(analogActionHandle.m_ControllerAnalogActionHandle, out ControllerAnalogActionData_t data);
            return mbConnected ? data : default(ControllerAnalogActionData_t);
        }

        /// <summary>
        /// The action set handle is ignored, so an action reports the same origins in every set,
        /// unlike Steamworks.NET, which gives the origins bound within that action set.
        /// </summary>
        public static int GetDigitalActionOrigins(ControllerHandle_t controllerHandle, ControllerActionSetHandle_t actionSetHandle, ControllerDigitalActionHandle_t digitalActionHandle, EControllerActionOrigin[] originsOut) =>
            CopyOrigins(digitalActionHandle.m_ControllerDigitalActionHandle, originsOut);

        public static int GetAnalogActionOrigins(ControllerHandle_t controllerHandle, ControllerActionSetHandle_t actionSetHandle, ControllerAnalogActionHandle_t analogActionHandle, EControllerActionOrigin[] originsOut) =>
            CopyOrigins(analogActionHandle.m_ControllerAnalogActionHandle, originsOut);

        private static int CopyOrigins(ulong handle, EControllerActionOrigin[] originsOut)
        {
            if (!mbConnected || !mOrigins.TryGetValue(handle, out EControllerActionOrigin[] origins))
            {
                return 0;
            }
            int count = System.Math.Min(origins.Length, originsOut.Length);
            System.Array.Copy(origins, originsOut, count);
            return count;
        }
    }
}
