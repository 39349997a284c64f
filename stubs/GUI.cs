// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUIStyle, GUISkin, Texture2D): nothing is
// rendered. Each draw is kept as a line of Host.screen, and a click passed on by the host goes to the
// first button holding it in that frame. Textures are blank placeholders with a name.
namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>Reset before each OnGUI.</summary>
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Host.draw("button", GUIStyle.describe(style), text, position, out var r);
            if (Host.click is not var (x, y) || !r.contains(x, y)) return false;
            Host.click = null;
            return true;
        }

        public static void Label(Rect position, string text, GUIStyle style) => Host.draw("label", GUIStyle.describe(style), text, position, out _);

        public static void DrawTexture(Rect position, Texture2D image) => Host.draw("texture", image?.name ?? "none", "", position, out _);
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
        public int fontSize;

        /// <summary>The style's name with its normal background.</summary>
        internal static string describe(GUIStyle s) => s == null ? "none" : s.normal.background == null ? s.name : $"{s.name}[{s.normal.background.name}]";
    }

    public class GUISkin : Object
    {
        public GUIStyle[] customStyles;
    }

    public class Texture2D : Object { }
}
