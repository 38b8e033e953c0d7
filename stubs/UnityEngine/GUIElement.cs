// Stand-in for UnityEngine.GUIText and GUITexture: the legacy screen text and picture keep their text and colour; nothing is drawn.
namespace UnityEngine
{
    public sealed class GUIText : Behaviour
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
    }

    public sealed class GUITexture : Behaviour
    {
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }
}
