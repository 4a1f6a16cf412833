// Stand-ins for the game engine's input, preferences, log and system services. The host feeds input
// with Input.SetKey/SetMouseButton/SetAxis/mousePosition; a key's down and up edges last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only these keys exist, numbered in order from zero; Unity's KeyCode has many more members,
    /// most numbered by character code (Escape is 27), so casting numbers to or from KeyCode gives
    /// other keys here.
    /// </summary>
    public enum KeyCode
    {
        None,
        B, C, F, G, H, J, V, Y,
        Alpha1, Alpha2, Alpha3, Alpha4,
        Escape, Return, LeftArrow, RightArrow, UpArrow, DownArrow
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> mHeld = new HashSet<KeyCode>(), mDown = new HashSet<KeyCode>(), mUp = new HashSet<KeyCode>();
        private static readonly HashSet<int> mButtons = new HashSet<int>(), mButtonsUp = new HashSet<int>();
        private static readonly Dictionary<string, float> mAxes = new Dictionary<string, float>();

        /// <summary>
        /// Settable so the host can place the mouse; in Unity this property is read-only and
        /// follows the real pointer.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && mHeld.Add(key))
            {
                mDown.Add(key);
            }
            else if (!down && mHeld.Remove(key))
            {
                mUp.Add(key);
            }
        }

        public static void SetMouseButton(int button, bool down)
        {
            if (!down && mButtons.Remove(button))
            {
                mButtonsUp.Add(button);
            }
            else if (down)
            {
                mButtons.Add(button);
            }
        }

        public static void SetAxis(string axisName, float value) => mAxes[axisName] = value;

        public static bool GetKey(KeyCode key) => mHeld.Contains(key);

        public static bool GetKeyDown(KeyCode key) => mDown.Contains(key);

        public static bool GetKeyUp(KeyCode key) => mUp.Contains(key);

        public static bool GetMouseButtonUp(int button) => mButtonsUp.Contains(button);

        /// <summary>
        /// An axis never set reads 0 here, where Unity throws for an axis not defined in its input
        /// settings; the value also comes back exactly as set, without Unity's smoothing.
        /// </summary>
        public static float GetAxis(string axisName) => mAxes.TryGetValue(axisName, out float v) ? v : 0f;

        internal static void EndFrame()
        {
            mDown.Clear();
            mUp.Clear();
            mButtonsUp.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            mHeld.Clear();
            mButtons.Clear();
            mAxes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> mValues = new Dictionary<string, string>();

        public static string GetString(string key) => mValues.TryGetValue(key, out string v) ? v : "";

        public static void SetString(string key, string value) => mValues[key] = value;

        public static void DeleteKey(string key) => mValues.Remove(key);

        public static void DeleteAll() => mValues.Clear();

        /// <summary>
        /// Does nothing: values live only in memory and vanish when the process ends or
        /// Engine.Reset runs, while Unity writes them to disk.
        /// </summary>
        public static void Save()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; private set; }

        /// <summary>The modes the display offers; the host may set them.</summary>
        public static Resolution[] resolutions { get; set; } =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1920, height = 1080 }
        };

        /// <summary>
        /// Unity applies the new size only when the current frame ends; in this stub width, height
        /// and fullScreen change at once.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class SystemInfo
    {
        public static string operatingSystem => Environment.OSVersion.ToString();
        /// <summary>
        /// Unity reports the processor's model name; this gives only the architecture name, such as
        /// X64.
        /// </summary>
        public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
        public static int processorCount => Environment.ProcessorCount;
        /// <summary>
        /// Unlike Unity, which reports the real graphics device, these members give fixed values of
        /// zero or "None".
        /// </summary>
        public static int graphicsDeviceID => 0;
        public static string graphicsDeviceName => "None";
        public static string graphicsDeviceVendor => "None";
        public static string graphicsDeviceVersion => "None";
        public static int graphicsMemorySize => 0;
        public static int graphicsShaderLevel => 0;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }

    // Immediate-mode GUI: nothing is drawn, the text passes through unchanged.
    public static class GUI
    {
        public static string TextArea(Rect position, string text) => text;

        public static string TextField(Rect position, string text, int maxLength) => text;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
namespace UnityEngine.Rendering
{
    // The namespace is only named by a using directive.
    internal static class NamespaceMarker
    {
    }
}
namespace UnityEngine.SceneManagement
{
    // The namespace is only named by a using directive.
    internal static class NamespaceMarker
    {
    }
}
