/*
 * Applies the configured font size and color to this object's GUIText at start.
 */
using UnityEngine;

public class gui : MonoBehaviour
{
    public int fontSize = 12;
    public Color fontColor = Color.white;

    public virtual void Start ()
    {
        guiText.fontSize = fontSize;
        guiText.material.color = fontColor;
    }

}
