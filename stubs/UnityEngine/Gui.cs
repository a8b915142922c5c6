// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.dll): GUI and GUILayout calls
// record what a frame drew (the host prints the last frame), GUI.Button answers a click the host made
// inside its rect, and GUILayout fields answer text the host typed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState { public Texture2D background; }
    public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); public int fontSize; }
    public class GUISkin : Object { public GUIStyle label = new GUIStyle(); }
    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public static GUISkin skin;
        internal static List<string> frame = new List<string>(), lastFrame = new List<string>();
        static Stack<Vector2> groups = new Stack<Vector2>();

        /// <summary>What the last frame drew, one line an element.</summary>
        public static IList<string> Drawn { get { return lastFrame; } }

        internal static void BeginFrame() { frame = new List<string>(); groups.Clear(); groups.Push(new Vector2(0, 0)); }
        internal static void EndFrame() { lastFrame = frame; }
        internal static void Record(string line) { frame.Add(new string(' ', 2 * (groups.Count - 1)) + line); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("Button " + position + " " + text);
            Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) - groups.Peek();
            return Input.GetMouseButtonUp(0) && position.Contains(mouse);
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill)
        {
            Record("DrawTexture " + position + " " + image?.name);
        }

        public static void BeginGroup(Rect position)
        {
            Record("BeginGroup " + position);
            groups.Push(groups.Peek() + new Vector2(position.x, position.y));
        }

        public static void EndGroup() { groups.Pop(); }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

        public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options)
        {
            GUI.Record("PasswordField " + new string(maskChar, password.Length));
            return Engine.typed ?? password;
        }

        public static string TextArea(string text, params GUILayoutOption[] options)
        {
            GUI.Record("TextArea " + text);
            return text;
        }
    }
}
