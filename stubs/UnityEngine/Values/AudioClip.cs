// Stand-in for Unity's AudioClip asset (engine stand-in, no samples).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }
}
