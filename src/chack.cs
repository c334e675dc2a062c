/*
 * On start, looks for siblings under the same parent that share this object's tag and lie within
 * 0.5 units without sharing its exact position. For each such sibling it enables that sibling's
 * chack, so its Start runs and the check spreads through a touching group, spawns a particle, and
 * destroys this object. The static destroyed counter and the score update run only once per
 * object.
 */
using UnityEngine;

public class chack : MonoBehaviour
{
    public GameObject particle;
    UIPanel panelPadre;
    bool count;

    public chack ()
    {
        count = true;
    }

    public virtual void Start ()
    {
        GameObject padre = this.transform.parent.gameObject;
        Vector3 posThis = this.transform.position;
        foreach (Transform hijo in padre.transform)
        {
            Vector3 posHijo = hijo.position;
            // Squared distance avoids a square root: over 0.0001 skips this object itself, and
            // under 0.25 means closer than 0.5 units.
            float distanceSqr = (posHijo - posThis).sqrMagnitude;
            if ((distanceSqr > 0.0001f) && (distanceSqr < 0.25f) && (this.gameObject.tag == hijo.gameObject.tag))
            {
                hijo.gameObject.GetComponent<chack>().enabled = true;
                GameObject.Instantiate(particle, this.transform.position, this.transform.rotation);
                if (count)
                {
                    JuegoTocaBolasControlador.destroyed++;
                    if (Time.timeScale != 0)
                        padre.GetComponent<JuegoTocaBolasControlador>().scoresCalculation();
                    // Destroy takes effect after the frame, so the loop continues and may match
                    // more neighbors; this flag keeps them from counting again.
                    count = false;
                }
                Destroy(this.gameObject);
            }
        }
    }

}
