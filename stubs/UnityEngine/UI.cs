// Plain stand-in for the Unity engine: UI components, TextMesh Pro texts, the event system,
// immediate-mode labels, screen and settings. They hold their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float fill = 1f;
        /// <summary>Kept between 0 and 1; a fill that is not a number shows nothing.</summary>
        public float fillAmount { get { return fill; } set { fill = float.IsNaN(value) ? 0f : Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
        public List<OptionData> options = new List<OptionData>();
        /// <summary>
        /// A plain field here, so setting it neither clamps it to the options nor refreshes the
        /// caption; in Unity's Dropdown the value setter does both.
        /// </summary>
        public int value;
        public Text captionText;
        public void ClearOptions() { options.Clear(); value = 0; }
        public void AddOptions(List<string> newOptions) { foreach (string o in newOptions) options.Add(new OptionData(o)); }
        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = value < options.Count ? options[value].text : "";
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public float alpha { get { return color.a; } set { color.a = value; } }
        public void SetText(string sourceText) { text = sourceText; }
    }
    public class TextMeshPro : TMP_Text { }
    public class TextMeshProUGUI : TMP_Text { }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>What OnGUI labelled in the last frame, for the example's screen.</summary>
        internal static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        public static int width { get { return currentResolution.width; } }
        public static int height { get { return currentResolution.height; } }
        public static bool fullScreen = true;
        /// <summary>
        /// A fixed list of three modes; Unity reports the modes the display actually supports.
        /// </summary>
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        public static Resolution currentResolution { get; private set; } = resolutions[2];
        internal static void Reset() { currentResolution = resolutions[2]; fullScreen = true; }
        /// <summary>
        /// The change takes effect at once and also replaces currentResolution; in Unity a
        /// resolution switch is applied only when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height, refreshRate = currentResolution.refreshRate };
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static int level { get; internal set; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    public static class Application
    {
        /// <summary>
        /// Does nothing here; in a built Unity player it closes the application.
        /// </summary>
        public static void Quit() { }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
