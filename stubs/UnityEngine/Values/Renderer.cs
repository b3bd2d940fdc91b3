// Stand-in for Unity's Renderer (engine stand-in, draws nothing, keeps what is set on it).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;

        // As in Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (sharedMaterial == null || sharedMaterial.owner != this)
                {
                    sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    sharedMaterial.owner = this;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                if (value != null)
                {
                    value.owner = this;
                }
            }
        }
    }
}
