// Plain stand-in for the Unity engine: input that the example sets, read by the scripts.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<string, bool> held = new Dictionary<string, bool>();
        static readonly Dictionary<string, bool> lastFrame = new Dictionary<string, bool>();
        static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool mouseHeld, mouseLastFrame, mouseDown;

        public static Vector3 mousePosition { get; set; }

        /// <summary>The example holds or releases a button; the change shows on the next frame.</summary>
        public static void SetButton(string buttonName, bool isHeld) { held[buttonName] = isHeld; }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetMouseButton(bool isHeld) { mouseHeld = isHeld; }

        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            foreach (var pair in held)
            {
                lastFrame.TryGetValue(pair.Key, out bool before);
                if (pair.Value && !before) down.Add(pair.Key);
                if (!pair.Value && before) up.Add(pair.Key);
            }
            foreach (var pair in held) lastFrame[pair.Key] = pair.Value;
            mouseDown = mouseHeld && !mouseLastFrame;
            mouseLastFrame = mouseHeld;
        }

        internal static void Reset()
        {
            held.Clear(); lastFrame.Clear(); down.Clear(); up.Clear(); axes.Clear();
            mouseHeld = mouseLastFrame = mouseDown = false; mousePosition = Vector3.zero;
        }

        public static bool GetButton(string buttonName) { return held.TryGetValue(buttonName, out bool h) && h; }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }
        /// <summary>
        /// An axis that was never set reads as 0 here, unlike Unity, which throws for an axis not
        /// defined in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        /// <summary>
        /// Only button 0 can report a press here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
    }
}
