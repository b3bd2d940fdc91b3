// Stand-in for 2D Toolkit's tk2dSlicedSprite: keeps its dimensions (nothing is drawn).
using UnityEngine;

public class tk2dSlicedSprite : Behaviour
{
    public Vector2 dimensions;
}
