// Stand-in for Unity's Material asset (engine stand-in; keeps its color).
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        // The renderer this copy belongs to (Renderer.material hands each renderer its own copy, as Unity does).
        internal Renderer owner;

        public Material()
        {
        }

        public Material(Material source)
        {
            color = source.color;
            name = source.name;
        }
    }
}
