// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUISkin): draws nothing; a button answers true once
// for each click the host or a test queued with GUI.Click(text), and a text field returns the text queued with
// GUI.EnterText, else the text it was given.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only the first button drawn with a queued text takes that click, since one Remove drops one
    /// entry. Unity tells buttons apart by where they are drawn, but this stub tells them apart
    /// only by their text.
    /// </summary>
    public sealed class GUISkin : ScriptableObject { }
    public sealed class GUIStyle { }
    public sealed class GUILayoutOption { }

    public class GUI
    {
        static readonly List<string> _clicks = new List<string>();
        static readonly Queue<string> _typed = new Queue<string>();

        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static GUISkin skin { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        // Host side.
        public static void Click(string text) { lock (_clicks) _clicks.Add(text); }
        public static void EnterText(string text) { lock (_typed) _typed.Enqueue(text); }

        internal static bool TakeClick(string text)
        {
            lock (_clicks) return _clicks.Remove(text);
        }
        internal static string TakeText(string text)
        {
            lock (_typed) return _typed.Count > 0 ? _typed.Dequeue() : text;
        }

        public static bool Button(Rect position, string text) { return TakeClick(text); }
        public static bool Button(Rect position, Texture image) { return TakeClick(image != null ? image.name : ""); }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, Texture image) { }
        public static void Box(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static string TextField(Rect position, string text) { return TakeText(text); }
        /// <summary>
        /// maxLength is ignored, so queued text of any length comes back whole. Unity's field
        /// accepts no more than maxLength characters.
        /// </summary>
        public static string TextField(Rect position, string text, int maxLength) { return TakeText(text); }
        public static bool Toggle(Rect position, bool value, string text) { return TakeClick(text) ? !value : value; }
    }

    public class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.TakeClick(text); }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.TakeText(text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.TakeClick(text) ? !value : value; }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }
}
