/*
 * Runs a 180-second countdown in this object's GUIText and ends the round when it reaches zero. At
 * that point a score text of at least 7000 shows the win text, disables the controller on the main
 * camera and destroys the container's children one by one with matching particles. A lower score
 * shows a loss message and disables the killer flag, the controller and each child's zlock, and
 * sets ballsound.volumeUp. Both branches disable this component, so the ending runs once.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class winLost : MonoBehaviour
{
    public GUIText scores;
    public GUIText winText;
    public GameObject container;
    public GameObject particle;
    private float elapsedTime = 0;

    public virtual void Update ()
    {
        elapsedTime += Time.deltaTime;
        float elapsedSeconds = Mathf.Floor(elapsedTime);
        // Shows whole seconds left, e.g. after 179.6 s the floor is 179 and the text is "1"; the
        // text is then parsed back for the checks below.
        guiText.text = string.Empty + (180 - elapsedSeconds);
        if (int.Parse(guiText.text) <= 0 && int.Parse(scores.guiText.text) >= 7000)
        {
            winText.enabled = true;
            Camera.main.GetComponent<JuegoTocaBolasControlador>().enabled = false;
            StartCoroutine(Destroying());
            this.enabled = false;
        } else
        {
            if (int.Parse(guiText.text) <= 0 && int.Parse(scores.guiText.text) < 7000)
            {
                winText.guiText.text = "You lost! You haven't collected 7000";
                winText.enabled = true;
                killer.enable = false;
                Camera.main.GetComponent<JuegoTocaBolasControlador>().enabled = false;
                foreach (Transform child in container.transform)
                {
                    child.gameObject.GetComponent<zlock>().enabled = false;
                }
                ballsound.volumeUp = true;
                this.enabled = false;
            }
        }
    }

    public virtual IEnumerator Destroying ()
    {
        // Walks a copy: each destroyed ball leaves the container while the loop waits.
        foreach (Transform child in container.transform.Cast<Transform>().ToArray())
        {
            Destroy(child.gameObject);
            // Copies the ball's color into the first five colors of the particle prefab's
            // animation before instantiating it, so each burst takes the color of the ball it
            // replaces.
            Color[] modifiedColors = particle.GetComponent<ParticleAnimator>().colorAnimation;
            modifiedColors[0] = child.renderer.material.color;
            modifiedColors[1] = child.renderer.material.color;
            modifiedColors[2] = child.renderer.material.color;
            modifiedColors[3] = child.renderer.material.color;
            modifiedColors[4] = child.renderer.material.color;
            particle.GetComponent<ParticleAnimator>().colorAnimation = modifiedColors;
            GameObject particleClone = (GameObject) GameObject.Instantiate(particle, child.transform.position, child.transform.rotation);
            // Spaces the removals 1.5 s apart; Destroy is deferred, so the child's renderer is
            // still readable in the lines above.
            yield return new WaitForSeconds(1.5f);
        }
        this.enabled = false;
    }

}
