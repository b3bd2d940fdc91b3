// Stand-in for Unity's AudioClip asset (engine stand-in, no samples).
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
