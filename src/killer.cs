/*
 * Destroys any object that enters this trigger and sends "Bola Perdida" to the PlayMaker state
 * machine while the static enable flag is set; Start sets the flag again.
 */
using UnityEngine;

public class killer : MonoBehaviour
{
    public PlayMakerFSM m_controlador;
    [System.NonSerialized]
    public static bool enable = true;

    public virtual void Start ()
    {
        enable = true;
    }

    void  OnTriggerEnter ( Collider collider  )
    {
        if (enable)
        {
            Destroy(collider.transform.gameObject); //clon eliminado
            m_controlador.SendEvent("Bola Perdida");
        }
    }

}
