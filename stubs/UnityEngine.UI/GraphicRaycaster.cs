// Stand-in for Unity UI's GraphicRaycaster (engine stand-in; a component whose enabled flag the game toggles).
namespace UnityEngine.UI
{
    public class GraphicRaycaster : Behaviour
    {
    }
}
