// Stand-in for Unity UI's Selectable (engine stand-in; target image).
namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public Graphic targetGraphic;

        // As in a Unity button set up in the editor, the target is the Image on the same object.
        public Image image
        {
            get
            {
                if (targetGraphic == null)
                {
                    targetGraphic = GetComponent<Image>();
                }
                return targetGraphic as Image;
            }
        }
    }
}
