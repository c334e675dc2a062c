using UnityEngine;
using System.Collections;

/// <summary>
/// One box of the Simon board: it lights up when shown or touched, and reports its touches to the
/// board, its parent.
/// </summary>
public class BoxControl : MonoBehaviour
{
    int id;
    Color originalColor;

    public virtual void Awake ()
    {
        originalColor = renderer.material.color;
    }

    public virtual void setId ( int newId  )
    {
        id = newId;
    }

    /// <summary>
    /// Lights up for 0.2 s and is back to its own colour within the board's 0.5 s between steps.
    /// </summary>
    public virtual void depress ()
    {
        Hashtable lightTable = new Hashtable() {
            { "r", 1 },
            { "g", 1 },
            { "b", 1 },
            { "time", 0.2f }
        };
        iTween.ColorTo(gameObject, lightTable);
        Hashtable backTable = new Hashtable() {
            { "color", originalColor },
            { "delay", 0.25f },
            { "time", 0.2f }
        };
        iTween.ColorTo(gameObject, backTable);
    }

    /// <summary>
    /// Sent by the board's flash right after its two tweens, which end in blue at 0.8 s, so the
    /// colour comes back once they are over.
    /// </summary>
    public virtual void volverAColorOriginal ()
    {
        Hashtable parameterTable = new Hashtable() {
            { "color", originalColor },
            { "delay", 0.8f },
            { "time", 0.3f }
        };
        iTween.ColorTo(gameObject, parameterTable);
    }

    public virtual void stopGame ()
    {
        iTween.Stop(gameObject);
        renderer.material.color = originalColor;
    }

    public virtual void OnMouseDown ()
    {
        if (BoardControl.wait)
            return;
        depress();
        transform.parent.GetComponent<BoardControl>().sequenceCheck(id);
    }
}
