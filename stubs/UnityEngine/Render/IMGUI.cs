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

    public sealed class Font : Object { }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            font = other.font; fontSize = other.fontSize; alignment = other.alignment;
        }

        public Font font { get; set; }
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }

        /// <summary>A measure of the text: each character half a font size wide, a line 1.5 font sizes tall.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            int size = fontSize > 0 ? fontSize : 13;
            string text = content == null || content.text == null ? string.Empty : content.text;
            return new Vector2(text.Length * size * 0.5f + 12f, size * 1.5f + 6f);
        }
    }

    public sealed class GUISkin : Object
    {
        public Font font { get; set; }
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
        internal readonly float width;
        internal GUILayoutOption(float width) { this.width = width; }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; set; } = new GUISkin();

        public static bool Button(Rect position, string text, GUIStyle style) { return GUIInput.Button(text); }

        /// <summary>A window runs its function at once (its contents are shown in the same frame) and keeps its place.</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            GUIInput.Show(text);
            if (func != null) func(id);
            return clientRect;
        }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, text); }
        public static void DragWindow() { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(width); }

        public static void Label(string text, params GUILayoutOption[] options) { GUIInput.Show(text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUIInput.Button(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUIInput.Button(text); }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUIInput.Field(text); }
        public static void Space(float pixels) { }

        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
    }
}
