// Stand-in for Unity's immediate GUI, with no drawing: each call records what it shows (labels,
// boxes, buttons, fields, windows, tabs) as a line of text for the host to print. A button whose
// text the host pressed returns true once, on the next frame; a field returns the text typed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            if (Host.constructing) throw new InvalidOperationException("Texture2D can't be made in a MonoBehaviour constructor or field initializer");
        }
        /// <summary>
        /// Stores nothing in this stub; Unity sets the pixel's colour, and Apply then uploads the
        /// changes.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }

    public class GUIContent
    {
        public string text;
        public Texture image;
        public string tooltip = "";
        public static GUIContent none { get { return new GUIContent(""); } }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
        /// <summary>What the recorder prints: the text, else the tooltip, else the image.</summary>
        internal string Shown { get { return !string.IsNullOrEmpty(text) ? text : !string.IsNullOrEmpty(tooltip) ? tooltip : image != null ? "(image)" : ""; } }
    }

    public class RectOffset { }

    public class GUIStyle
    {
        public float fixedHeight;
        public RectOffset margin = new RectOffset();
        public RectOffset padding = new RectOffset();
        public bool wordWrap;
        public GUIStyle() { }
        /// <summary>
        /// Copies only these two values and leaves margin and padding new; Unity's copy constructor
        /// copies the whole style.
        /// </summary>
        public GUIStyle(GUIStyle other) { fixedHeight = other.fixedHeight; wordWrap = other.wordWrap; }
        /// <summary>
        /// Always 20 in this stub, whatever the content and width; Unity measures the content with
        /// the style's font and wrapping.
        /// </summary>
        public float CalcHeight(GUIContent content, float width) { return 20f; }
        /// <summary>
        /// A width of 8 per shown character plus 10, and a height of 20, instead of Unity's font
        /// measurement; for example, "OK" gives 26 by 20.
        /// </summary>
        public Vector2 CalcSize(GUIContent content) { return new Vector2(8f * content.Shown.Length + 10f, 20f); }
    }

    public class GUISkin : Object
    {
        public GUIStyle box = new GUIStyle();
        public GUIStyle button = new GUIStyle();
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static Color color = Color.white;
        public static bool enabled = true;
        public static int depth;
        public static GUISkin skin = new GUISkin();

        static List<string> frame = new List<string>();
        static readonly Stack<List<string>> rows = new Stack<List<string>>();
        static string pressed, typed;
        static string toPress, toType;

        /// <summary>What the GUI showed in the last frame, a line each.</summary>
        public static string[] shown = new string[0];

        /// <summary>The host presses the button with this text (or starting with it) on the next frame.</summary>
        public static void Press(string text) { toPress = text.Trim(); }
        /// <summary>The host types this text into the next frame's first text field.</summary>
        public static void Type(string text) { toType = text; }

        internal static void Reset()
        {
            frame = new List<string>(); rows.Clear(); shown = new string[0];
            pressed = typed = toPress = toType = null;
            color = Color.white; enabled = true; depth = 0; skin = new GUISkin();
        }
        internal static void BeginFrame()
        {
            frame = new List<string>(); rows.Clear();
            pressed = toPress; typed = toType; toPress = toType = null;
        }
        internal static void EndFrame() { shown = frame.ToArray(); }

        internal static void Show(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            if (!enabled) text += " (off)";
            if (rows.Count > 0) rows.Peek().Add(text); else frame.Add(text);
        }
        internal static void BeginRow() { rows.Push(new List<string>()); }
        internal static void EndRow()
        {
            if (rows.Count == 0) return;
            List<string> row = rows.Pop();
            string line = string.Join(" | ", row);
            if (line.Length == 0) return;
            if (rows.Count > 0) rows.Peek().Add(line); else frame.Add(line);
        }

        internal static bool Clicked(string text)
        {
            Show("[" + text + "]");
            if (!enabled || pressed == null) return false;
            string t = (text ?? "").Trim();
            bool hit = pressed.Length > 0 && t.StartsWith(pressed, StringComparison.OrdinalIgnoreCase);
            if (hit) pressed = null;
            return hit;
        }

        public static void Label(Rect position, string text) { Show(text); }
        /// <summary>
        /// Draws and records nothing in this stub, where Unity draws a box around the image.
        /// </summary>
        public static void Box(Rect position, Texture image) { }
        public static bool Button(Rect position, string text) { return Clicked(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(text); }
        public static string TextField(Rect position, string text)
        {
            if (typed != null && enabled) { text = typed; typed = null; }
            Show("{" + text + "}");
            return text;
        }
        public static void DrawTexture(Rect position, Texture image) { if (color.a > 0) Show("(screen dimmed)"); }
        public static void FocusWindow(int windowID) { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Show(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Show(text); }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Show(content.Shown); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Clicked(content.Shown); }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static void BeginHorizontal(params GUILayoutOption[] options) { GUI.BeginRow(); }
        public static void EndHorizontal() { GUI.EndRow(); }
        /// <summary>
        /// Returns the position it was given, because nothing scrolls in this stub; Unity returns
        /// the position after the user scrolls.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }

        public static void BeginArea(Rect screenRect, string text, GUIStyle style) { GUI.Show("<" + text + ">"); }
        public static void EndArea() { }

        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text)
        {
            GUI.Show("== " + text + " ==");
            func(id);
            return screenRect;
        }

        /// <summary>Shows the tabs, the selected one in brackets; a pressed tab is selected.</summary>
        public static int Toolbar(int selected, GUIContent[] contents)
        {
            GUI.BeginRow();
            for (int i = 0; i < contents.Length; i++)
                if (GUI.Clicked(contents[i].Shown)) selected = i;
            GUI.EndRow();
            return selected;
        }
    }
}
