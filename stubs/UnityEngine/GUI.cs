// Stand-in for UnityEngine's immediate-mode GUI, GUISkin and GUIStyle: nothing is drawn (no Unity on this machine).
namespace UnityEngine
{
    public static class GUI
    {
        private static GUISkin currentSkin = new GUISkin();

        public static GUISkin skin
        {
            get { return currentSkin; }
            set { currentSkin = value ?? new GUISkin(); }
        }

        public static Color color { get; set; } = Color.white;
    }

    public sealed class GUISkin
    {
        public GUIStyle label { get; set; } = new GUIStyle();
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }
}
