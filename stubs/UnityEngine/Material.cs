// Stand-in for UnityEngine.Material: a named material with a main colour; no shader runs.
namespace UnityEngine
{
    public class Material : Object
    {
        internal Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }

        public Color color { get; set; } = Color.white;
    }
}
