// Stand-in for Unity: time, input set by the host, the screen, logging, the platform and the
// plain values of networking and system info.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1f;
        /// <summary>
        /// A fixed internal constant in this stub; Unity's fixedDeltaTime is a public property that
        /// scripts can set.
        /// </summary>
        internal const float fixedDeltaTime = 0.02f;
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 600;
    }

    public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, BackQuote, F1, F2 }

    /// <summary>Input as the host sets it: axes, buttons, the mouse and keys pressed for the next frame.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, mouseUp;

        public static Vector3 mousePosition;

        internal static void Reset()
        {
            axes.Clear(); buttons.Clear(); keysDown.Clear();
            mouseHeld = mouseDown = mouseUp = false;
            mousePosition = Vector3.zero;
        }
        internal static void EndFrame() { keysDown.Clear(); mouseDown = mouseUp = false; }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetButton(string buttonName, bool held) { if (held) buttons.Add(buttonName); else buttons.Remove(buttonName); }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void SetMouseButton(bool held)
        {
            if (held != mouseHeld) { if (held) mouseDown = true; else mouseUp = true; }
            mouseHeld = held;
        }

        /// <summary>
        /// An axis that was never set reads 0 in this stub, unlike Unity, which throws when the
        /// axis is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 ever reports down or up in this stub; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Where log lines go; the host may send them elsewhere.</summary>
        public static Action<string> output = line => Console.WriteLine(line);
        public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { output("Error: " + message); }
        /// <summary>
        /// Draws nothing in this stub, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string srcValue = "";
    }

    public static class SystemInfo
    {
        public static bool supportsRenderTextures = false;
    }

    public enum NetworkConnectionError { NoError, ConnectionFailed, InternalDirectConnectFailed }

    public static class MasterServer
    {
        public static string ipAddress = "";
        public static int port;
    }

    public static class Network
    {
        public static string natFacilitatorIP = "";
        public static int natFacilitatorPort;
        public static string connectionTesterIP = "";
        public static int connectionTesterPort;
    }
}
