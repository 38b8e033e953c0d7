// Stand-in for UnityEngine.Renderer and SpriteRenderer: sprite, colour, material and sorting kept as state; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        public Material material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }

        public Bounds bounds
        {
            get { return LocalBounds(); }
        }

        internal virtual Bounds LocalBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }

        internal override Bounds LocalBounds()
        {
            if (sprite == null)
            {
                return base.LocalBounds();
            }
            Bounds b = sprite.bounds;
            Vector3 s = transform.lossyScale;
            Vector3 size = new Vector3(b.size.x * Mathf.Abs(s.x), b.size.y * Mathf.Abs(s.y), b.size.z * Mathf.Abs(s.z));
            Vector3 center = transform.TransformPoint(b.center);
            return new Bounds(center, size);
        }
    }
}
