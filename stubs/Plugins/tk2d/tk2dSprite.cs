// Stand-in for 2D Toolkit's tk2dSprite: keeps the sprite id it is set to (nothing is drawn).
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : Behaviour
{
    // Sprite names seen so far; a name's id is its index, so the same name always gives the same id.
    static List<string> spriteNames = new List<string>();

    public int spriteId;

    public int GetSpriteIdByName(string name)
    {
        int id = spriteNames.IndexOf(name);
        if (id < 0)
        {
            spriteNames.Add(name);
            id = spriteNames.Count - 1;
        }
        return id;
    }
}
