// Stand-in for the touch plugin's DragInfo: what a drag event reports.
using UnityEngine;

public class DragInfo
{
    // Screen position of the finger.
    public Vector2 pos;

    public DragInfo(Vector2 pos)
    {
        this.pos = pos;
    }
}
