// Stand-in for Unity's Camera and Ray (engine stand-in: orthographic mapping of screen pixels to world units, no rendering).
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 6.4f;

        // The enabled camera tagged MainCamera on an active object, else the first such camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in EngineHost.cameras)
                {
                    if (c.destroyed || !c.isActiveAndEnabled)
                    {
                        continue;
                    }
                    if (c.tag == "MainCamera")
                    {
                        return c;
                    }
                    if (first == null)
                    {
                        first = c;
                    }
                }
                // Unity returns null here when no enabled camera carries the MainCamera tag.
                return first;
            }
        }

        float UnitsPerPixel
        {
            get { return 2f * orthographicSize / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The math is orthographic even when orthographic is false, and it ignores the
            // camera's rotation. Unity projects with perspective in that case and follows the
            // camera's facing, which includes the ray direction in ScreenPointToRay.
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * u, c.y + (position.y - Screen.height / 2f) * u, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3((position.x - c.x) / u + Screen.width / 2f, (position.y - c.y) / u + Screen.height / 2f, position.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
        }
    }
}
