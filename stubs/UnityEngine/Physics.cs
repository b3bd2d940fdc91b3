// Stand-in for Unity's 3D physics types the scripts touch (engine stand-in: they keep values, nothing is simulated).
using System.Collections.Generic;

namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
    }

    public class Collider : Component
    {
        public PhysicMaterial material;
    }

    public class BoxCollider : Collider
    {
    }

    // Only a field type in the scripts.
    public struct RaycastHit
    {
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;

        // Forces are recorded, not simulated.
        public readonly List<Vector3> addedForces = new List<Vector3>();

        public void AddForce(Vector3 force)
        {
            addedForces.Add(force);
        }
    }
}
