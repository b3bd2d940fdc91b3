// Stand-in for Unity's Font asset (engine stand-in, no glyphs).
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
