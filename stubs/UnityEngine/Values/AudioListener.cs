// Stand-in for Unity's AudioListener (engine stand-in; the camera carries one, it hears nothing).
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
    }
}
