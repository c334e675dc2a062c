/*
 * Animates a SpriteText label that pops in and then shrinks out. LanzarTexto activates the object,
 * restores its stored scale, scales it up from zero and fades it in after the given delay;
 * iTween's oncomplete then calls textoAparecido, which at once scales it to zero and fades it out,
 * and that tween's oncomplete calls textoDesAparecido to hide the object. Awake records the
 * starting scale and color and hides the object until first use.
 */
using UnityEngine;
using System.Collections;

public class TextoGrandeScript : MonoBehaviour
{
    Vector3 scalaInicial;
    Color colorInicial;
    public float k_TiempoAnimacioAparicion = 0.9f;
    public float k_TiempoAnimacioDesAparicion = 0.8f;
    SpriteText textoSprite;
    public virtual void Awake ()
    {
        scalaInicial = this.transform.localScale;
        textoSprite = ((SpriteText) (this.gameObject.GetComponent("SpriteText")));
        // Cleared before the color is read so nothing shows before LanzarTexto sets text.
        textoSprite.Text = string.Empty;
        colorInicial = textoSprite.color;
        this.gameObject.active = false;
    }

    public virtual void textoDesAparecido ()
    {
        this.gameObject.active = false;
    }

    public virtual void textoAparecido ()
    {
        Hashtable salida = new Hashtable() {
			{
				"scale",
				Vector3.zero
			},
			{
				"time",
				k_TiempoAnimacioDesAparicion
			},
			{
				"delay",
				0
			},
			{
				"easetype",
				iTween.EaseType.easeInOutExpo
			},
			{
				"oncomplete",
				"textoDesAparecido"
			}
		};
        iTween.ScaleTo(this.gameObject, salida);
        FadeTextAlpha.Do(textoSprite, EZAnimation.ANIM_MODE.To, new Color(0, 0, 0, 0), new EZAnimation.Interpolator(EZAnimation.sinusInOut), k_TiempoAnimacioDesAparicion, 0, null, null);
    }

    public virtual void LanzarTexto (float retraso)
    {
        this.gameObject.active = true;
        // The exit animation leaves the scale at zero; ScaleFrom animates from zero back to the
        // current scale, so it must be restored first.
        this.transform.localScale = scalaInicial;
        Hashtable entrada = new Hashtable() {
			{
				"scale",
				Vector3.zero
			},
			{
				"time",
				k_TiempoAnimacioAparicion
			},
			{
				"delay",
				retraso
			},
			{
				"easetype",
				iTween.EaseType.easeOutExpo
			},
			{
				"oncomplete",
				"textoAparecido"
			}
		};
        iTween.ScaleFrom(this.gameObject, entrada);
        FadeTextAlpha.Do(textoSprite, EZAnimation.ANIM_MODE.FromTo, new Color(0, 0, 0, 0), colorInicial, new EZAnimation.Interpolator(EZAnimation.sinusInOut), k_TiempoAnimacioAparicion, retraso, null, null);
    }

    public virtual void LanzarTexto (string texto, float retraso)
    {
        textoSprite.Text = texto;
        LanzarTexto(retraso);
    }

    public virtual void LanzarTexto (string texto, float retraso, Color color)
    {
        textoSprite.Color = color;
        // Stored so this and later fade-ins end on the new color instead of the one read in Awake.
        colorInicial = color;
        LanzarTexto(texto, retraso);
    }

    /// <summary>
    /// Cuts a running animation short: stopping the tweens also drops their pending oncomplete, and
    /// after a short wait the exit animation starts from wherever the text was.
    /// </summary>
    public virtual IEnumerator desaparecerTextoSiMoviendose ()
    {
        if (this.gameObject.active)
        {
            iTween.Stop(this.gameObject);
            yield return new WaitForSeconds(0.01f);
            textoAparecido();
        }
    }

}
