// Stand-in for Unity's Matrix4x4 (engine stand-in; only TRS is called, for GUI.matrix, which nothing draws with).
namespace UnityEngine
{
    public struct Matrix4x4
    {
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            return new Matrix4x4();
        }
    }
}
