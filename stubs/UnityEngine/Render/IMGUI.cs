// Stand-in for the Unity engine: IMGUI (GUI, GUILayout, GUIStyle, GUIContent, GUISkin, Font). Nothing is drawn:
// the engine calls OnGUI once a frame, each call records what it shows, and a button returns true once after the
// Player pressed a button with that label (GUIInput).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The Player's hook into IMGUI: presses and typed text wait for the next control that takes them.</summary>
    public static class GUIInput
    {
        static readonly List<string> pressed = new List<string>();
        static readonly List<string> typed = new List<string>();
        static List<string> labels = new List<string>();
        static List<string> buttons = new List<string>();
        static int frame = -1;

        /// <summary>The next GUI.Button or GUILayout.Button with this label returns true, once.</summary>
        public static void Press(string label) { pressed.Add(label); }
        /// <summary>The next GUILayout.TextField returns this text.</summary>
        public static void Type(string text) { typed.Add(text); }
        /// <summary>Every text shown (labels, buttons, windows, text fields) in the last frame that drew any.</summary>
        public static IReadOnlyList<string> LastLabels { get { return labels.AsReadOnly(); } }
        /// <summary>The button labels shown in the last frame that drew any.</summary>
        public static IReadOnlyList<string> LastButtons { get { return buttons.AsReadOnly(); } }

        static void newFrame()
        {
            if (frame == Engine.FrameCount) return;
            frame = Engine.FrameCount;
            labels = new List<string>();
            buttons = new List<string>();
        }
        internal static void Show(string text) { newFrame(); labels.Add(text ?? string.Empty); }
        internal static bool Button(string label)
        {
            Show(label);
            buttons.Add(label ?? string.Empty);
            return pressed.Remove(label ?? string.Empty);
        }
        internal static string Field(string text)
        {
            if (typed.Count == 0) { Show(text); return text; }
            string t = typed[0];
            typed.RemoveAt(0);
            Show(t);
            return t;
        }
    }

    public sealed class Font : Object
    {
        public int fontSize { get; set; }
        public bool dynamic { get { return true; } }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIContent
    {
        public string text;
        public Texture image;
        public string tooltip;
        public GUIContent() { text = string.Empty; }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public static GUIContent none { get { return new GUIContent(); } }
    }

    public class GUIStyleState
    {
        public Color textColor = new Color(0f, 0f, 0f, 1f);
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle;
            alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
            normal.textColor = other.normal.textColor; normal.background = other.normal.background;
        }

        public string name { get; set; } = string.Empty;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();

        /// <summary>A measure of the text: each character half a font size wide, a line 1.5 font sizes tall.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            int size = fontSize > 0 ? fontSize : 13;
            string text = content == null || content.text == null ? string.Empty : content.text;
            float w = fixedWidth > 0f ? fixedWidth : text.Length * size * 0.5f + 12f;
            float h = fixedHeight > 0f ? fixedHeight : size * 1.5f + 6f;
            return new Vector2(w, h);
        }

        public static GUIStyle none { get { return new GUIStyle(); } }
    }

    public sealed class GUISkin : Object
    {
        public Font font { get; set; }
        public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
        public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
        public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
        public GUIStyle textArea { get; set; } = new GUIStyle { name = "textarea" };
        public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
        public GUIStyle toggle { get; set; } = new GUIStyle { name = "toggle" };
        public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
    }

    public sealed class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public static Color backgroundColor { get; set; } = new Color(1f, 1f, 1f, 1f);
        public static Color contentColor { get; set; } = new Color(1f, 1f, 1f, 1f);
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static bool changed { get; set; }

        public static void Label(Rect position, string text) { GUIInput.Show(text); }
        public static void Label(Rect position, string text, GUIStyle style) { GUIInput.Show(text); }
        public static void Box(Rect position, string text) { GUIInput.Show(text); }
        public static bool Button(Rect position, string text) { return GUIInput.Button(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return GUIInput.Button(text); }
        public static string TextField(Rect position, string text) { return GUIInput.Field(text); }
        public static bool Toggle(Rect position, bool value, string text) { return GUIInput.Button(text) ? !value : value; }

        /// <summary>A window runs its function at once (its contents are shown in the same frame) and keeps its place.</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            GUIInput.Show(text);
            if (func != null) func(id);
            return clientRect;
        }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, text); }
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
        public static void FocusWindow(int windowID) { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption("width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("height", height); }
        public static GUILayoutOption MinWidth(float width) { return new GUILayoutOption("minWidth", width); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("expandWidth", expand ? 1f : 0f); }

        public static void Label(string text, params GUILayoutOption[] options) { GUIInput.Show(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUIInput.Show(text); }
        public static void Box(string text, params GUILayoutOption[] options) { GUIInput.Show(text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUIInput.Button(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUIInput.Button(text); }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUIInput.Field(text); }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return GUIInput.Field(text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUIInput.Button(text) ? !value : value; }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
    }
}
