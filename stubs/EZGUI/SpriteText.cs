// Stand-in for EZ GUI's SpriteText: a text label with a colour.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public Color color = Color.white;
    // Public, so copies made by Instantiate keep it.
    public string text = "";

    public string Text
    {
        get { return text; }
        set { text = value ?? ""; }
    }

    public Color Color
    {
        get { return color; }
        set { color = value; }
    }
}
