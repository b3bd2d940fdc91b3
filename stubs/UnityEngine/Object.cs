// Stand-in for Unity's Object (engine stand-in: names, Instantiate, Destroy and the destroyed-equals-null comparison).
using System;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;

        internal bool destroyed;
        internal int id;
        string objectName = "";

        public Object()
        {
            id = ++nextId;
        }

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return destroyed;
            }
            // Two different destroyed objects are not Equal here, although == calls them equal.
            // Unity's Equals treats both as null and returns true.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return id;
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        // The object goes at the end of the frame (or once t seconds of scaled time have passed).
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            EngineHost.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.keepOnLoad = true;
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            return copy;
        }
    }
}
