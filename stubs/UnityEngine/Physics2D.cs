// Stand-in for Unity's 2D physics (engine stand-in: box colliders as world rectangles, a point raycast, overlap messages).
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics2D
    {
        // The camera ray runs along z, so this is a point test at origin; the last collider found is the top-most.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D hit = new RaycastHit2D();
            hit.collider = OverlapPoint(origin);
            return hit;
        }

        public static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D found = null;
            foreach (Collider2D c in EngineHost.colliders)
            {
                if (c.Simulated && c.OverlapPoint(point))
                {
                    found = c;
                }
            }
            return found;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset = Vector2.zero;

        internal bool Simulated
        {
            get { return !destroyed && enabled && owner.live && owner.activeInHierarchy; }
        }

        // World rectangle: position + offset and size scaled by lossyScale; rotation is not applied.
        public virtual Bounds bounds
        {
            get { return new Bounds(Center, Vector3.zero); }
        }

        internal Vector3 Center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0f);
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(Center, new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), 0f));
            }
        }
    }

    public class Collision2D
    {
        internal Collider2D other;

        public Collider2D collider
        {
            get { return other; }
        }
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
    }
}
