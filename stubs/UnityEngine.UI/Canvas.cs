// Stand-in for Unity's Canvas (engine stand-in, in namespace UnityEngine as in Unity; draws nothing).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
