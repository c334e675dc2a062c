/*
 * Defines an OnMouseDown handler with an empty body.
 */
using UnityEngine;

public class restart : MonoBehaviour
{

    public virtual void OnMouseDown ()
    {
    }

}
