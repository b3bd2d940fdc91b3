// Stand-in for Unity's Matrix4x4 (engine stand-in; only TRS is called, for GUI.matrix).
namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m33;

        public static Matrix4x4 identity
        {
            get
            {
                Matrix4x4 m = new Matrix4x4();
                m.m00 = 1f;
                m.m11 = 1f;
                m.m22 = 1f;
                m.m33 = 1f;
                return m;
            }
        }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Matrix4x4 m = new Matrix4x4();
            m.m00 = (1f - 2f * (q.y * q.y + q.z * q.z)) * s.x;
            m.m01 = 2f * (q.x * q.y - q.w * q.z) * s.y;
            m.m02 = 2f * (q.x * q.z + q.w * q.y) * s.z;
            m.m10 = 2f * (q.x * q.y + q.w * q.z) * s.x;
            m.m11 = (1f - 2f * (q.x * q.x + q.z * q.z)) * s.y;
            m.m12 = 2f * (q.y * q.z - q.w * q.x) * s.z;
            m.m20 = 2f * (q.x * q.z - q.w * q.y) * s.x;
            m.m21 = 2f * (q.y * q.z + q.w * q.x) * s.y;
            m.m22 = (1f - 2f * (q.x * q.x + q.y * q.y)) * s.z;
            m.m03 = pos.x;
            m.m13 = pos.y;
            m.m23 = pos.z;
            m.m33 = 1f;
            return m;
        }
    }
}
