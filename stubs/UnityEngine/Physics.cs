// Stand-in for Unity's 3D physics types the scripts touch (engine stand-in: they keep values, nothing is simulated).
using System.Collections.Generic;

namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;

        // Forces are recorded, not simulated.
        public readonly List<Vector3> addedForces = new List<Vector3>();

        public void AddForce(Vector3 force)
        {
            addedForces.Add(force);
        }
    }
}
