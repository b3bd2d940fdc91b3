// Stand-in for Unity's UnityEvent and UnityAction (engine stand-in; nothing fires the event, so listeners are not kept).
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        public void AddListener(UnityAction call)
        {
        }
    }
}
