// Stand-in for UnityEngine.Sprite: a named picture with its rect in pixels and its size in world units; no texture is held.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Rect m_Rect = new Rect(0f, 0f, 100f, 100f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        private float m_PixelsPerUnit = 100f;

        private Sprite()
        {
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0.2f);
                Vector3 center = new Vector3((0.5f - m_Pivot.x) * size.x, (0.5f - m_Pivot.y) * size.y, 0f);
                return new Bounds(center, size);
            }
        }
    }
}
