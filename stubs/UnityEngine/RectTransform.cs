// Stand-in for Unity's RectTransform (engine stand-in; every transform is one). anchoredPosition is localPosition's x and y.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Scale(sizeDelta, pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta = sizeDelta - offset;
                anchoredPosition = anchoredPosition + Scale(offset, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta = sizeDelta + offset;
                anchoredPosition = anchoredPosition + Scale(offset, pivot);
            }
        }

        // Size is sizeDelta plus the stretch between the anchors of the parent's size; the pivot sits at (0,0).
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                // A transform with no parent takes its size from sizeDelta alone. In Unity, a
                // screen-space Canvas drives its root rect to the screen size instead.
                RectTransform p = parentTransform as RectTransform;
                if (p != null && (anchorMin != anchorMax))
                {
                    size = size + Scale(anchorMax - anchorMin, p.rect.size);
                }
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        static Vector2 Scale(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x * b.x, a.y * b.y);
        }
    }
}
