// Stand-in for Unity's EventSystem (engine stand-in; a component whose enabled flag the game toggles).
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}
