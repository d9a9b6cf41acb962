// Plain stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle): there is no window,
// so every call does nothing and returns the default (buttons are never pressed).
namespace UnityEngine
{
    /// <summary>Text colour of a GUI style; held only.</summary>
    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    /// <summary>A GUI style; held only (any string converts to a blank style).</summary>
    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();

        public static implicit operator GUIStyle(string str)
        {
            return new GUIStyle();
        }
    }

    /// <summary>A GUILayout size option; ignored.</summary>
    public sealed class GUILayoutOption
    {
    }

    /// <summary>Immediate-mode GUI state; nothing is drawn.</summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static Color color { get; set; } = Color.white;

        public static void DragWindow()
        {
        }
    }

    /// <summary>Immediate-mode GUI layout calls; nothing is drawn and no button is ever pressed.</summary>
    public static class GUILayout
    {
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            return screenRect;
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return false;
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }
    }
}
