// Stand-in for the EasyFontTextMesh text component: keeps the text it is set to (nothing is drawn).
using UnityEngine;

public class EasyFontTextMesh : Behaviour
{
    public string text;
}
