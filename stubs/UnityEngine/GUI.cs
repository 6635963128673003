// Stand-in for the game engine (UnityEngine): the immediate-mode GUI. Controls answer the event
// being handled and record what they draw, so that a host can print what the last frame showed.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class GUI {
        public static readonly List<string> drawn = new();
        /// <summary>
        /// Stored but never read in this stub, so it does not order drawing, unlike Unity, where a
        /// lower depth draws on top.
        /// </summary>
        public static int depth;
        public static GUISkin skin;
        public static Color color;
        static readonly Stack<Vector2> groups = new();
        static Vector2 offset;
        static string focus, nextName;
        static int unnamed;

        internal static void Reset() {
            color = new Color(1, 1, 1, 1);
            groups.Clear();
            offset = new Vector2(0, 0);
            unnamed = 0;
        }

        public static void BeginGroup(Rect position) {
            groups.Push(offset);
            offset = new Vector2(offset.x + position.x, offset.y + position.y);
        }

        public static void EndGroup() => offset = groups.Pop();

        // Records the control at its place on the screen; a clickable one takes a click inside it.
        static bool Draw(string kind, Rect position, string text, bool clickable = false) {
            var x = offset.x + position.x;
            var y = offset.y + position.y;
            var e = Event.current;
            nextName = null;
            if (e.type == EventType.Repaint)
                drawn.Add($"{kind} \"{text?.Replace("\n", "\\n")}\" at {x},{y} {position.width}x{position.height}");
            if (!clickable || e.type != EventType.MouseDown || e.mousePosition.x < x || e.mousePosition.y < y
                || e.mousePosition.x >= x + position.width || e.mousePosition.y >= y + position.height) return false;
            e.Use();
            return true;
        }

        /// <summary>
        /// The style argument is ignored here and every control is recorded alike, whereas Unity
        /// draws each with its style.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Draw("Label", position, text);
        public static void Box(Rect position, string text, GUIStyle style) => Draw("Box", position, text);
        public static bool Button(Rect position, string text) => Draw("Button", position, text, true);
        public static bool Button(Rect position, string text, GUIStyle style) => Draw("Button", position, text, true);
        public static void DrawTexture(Rect position, Texture2D image) => Draw("Texture", position, image.name);

        public static string TextField(Rect position, string text, int maxLength) => Field(position, text, maxLength, null);
        public static string PasswordField(Rect position, string password, char maskChar, int maxLength) => Field(position, password, maxLength, maskChar);

        // A click gives the field keyboard focus; while focused it takes typed characters and backspace.
        static string Field(Rect position, string text, int maxLength, char? mask) {
            var name = nextName ?? "#" + unnamed++;
            var e = Event.current;
            // Only backspace and printable characters edit, always at the text's end; Unity's
            // fields also move a cursor and select text.
            if (focus == name && e.type == EventType.KeyDown) {
                if (e.keyCode == KeyCode.Backspace && text.Length > 0) text = text[..^1];
                else if (e.character >= ' ' && text.Length < maxLength) text += e.character;
            }
            var shown = mask == null ? text : new string(mask.Value, text.Length);
            if (Draw(mask == null ? "TextField" : "PasswordField", position, shown + (focus == name ? "|" : ""), true)) focus = name;
            return text;
        }

        public static void SetNextControlName(string name) => nextName = name;
        public static void FocusControl(string name) => focus = name;
        public static string GetNameOfFocusedControl() => focus == null || focus.StartsWith('#') ? "" : focus;
    }

    public static class GUIUtility {
        // Only 0, no control, is set by the scripts.
        public static int keyboardControl {
            // Any value but 0 is ignored and there is no getter, unlike Unity, where this reads
            // and sets the focused control's id.
            set { if (value == 0) GUI.FocusControl(null); }
        }
    }

    public class GUIStyle {
        public string name;
    }

    public class GUISkin : Object {
        public GUIStyle GetStyle(string styleName) => new GUIStyle { name = styleName };
    }

    public enum EventType { MouseDown, KeyDown, KeyUp, Repaint, Used }

    public class Event {
        public static Event current = new() { type = EventType.Repaint };
        public EventType type;
        public KeyCode keyCode;
        public char character;
        public bool control;
        public Vector2 mousePosition;

        public static Event KeyboardEvent(string key) => new() { type = EventType.KeyDown, keyCode = Enum.Parse<KeyCode>(key, true) };

        public void Use() => type = EventType.Used;

        public override bool Equals(object other) => other is Event e && e.type == type && e.keyCode == keyCode && e.control == control;
        public override int GetHashCode() => HashCode.Combine(type, keyCode, control);
    }

    public enum KeyCode {
        None = 0, Backspace = 8, Return = 13,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        RightControl = 305, LeftControl = 306
    }
}
