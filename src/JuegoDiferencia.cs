/*
 * Shows one "difference" card: a sprite frozen on one frame of the "Diferencias" animation, with
 * coroutines for appearing, feedback and disappearing. Awake hides the renderer; iniciarDiferencia
 * picks the frame, waits, fades and scales the card in, renames it and makes it visible. The
 * feedback coroutines stop any running iTween on the object, wait briefly and then start a sound
 * or a punch scale. terminarDiferencia shrinks and fades the card and hides it so it can be shown
 * again, while destruirDiferencia does the same and then destroys the object. anim holds the
 * fade-in so the ending coroutines can stop it.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class JuegoDiferencia : MonoBehaviour
{
	/// <summary>
	/// Stays -1 until iniciarDiferencia sets it; it selects the frame and staggers animarFinal.
	/// </summary>
	public int numeroDiferencia;
	
	/// <summary>
	/// Frame count of "Diferencias", read in Awake, Start and again in iniciarDiferencia if still
	/// below 1.
	/// </summary>
	public int numDiferenciasTotal;
	
	private PackedSprite spriteDiferencia;
	
	public AudioClip sonidoToque;
	
	/// <summary>
	/// Fade-in animation in progress; it is cleared when that fade ends or the card is reset.
	/// </summary>
	private EZAnimation anim;
	
	private float kTiempoAparicion;
	
	private float kTiempoDelay;
	
	public JuegoDiferencia()
	{
		kTiempoAparicion = 1f;
		kTiempoDelay = 0.3f;
	}
	
	public virtual void Awake()
	{
		spriteDiferencia = GetComponent(typeof(PackedSprite)) as PackedSprite;
		numeroDiferencia = -1;
		numDiferenciasTotal = spriteDiferencia.GetAnim("Diferencias").GetFrameCount();
		gameObject.renderer.enabled = false;
	}
	
	public virtual void Start()
	{
		numDiferenciasTotal = spriteDiferencia.GetAnim("Diferencias").GetFrameCount();
	}
	
	public virtual void inicializarDiferencia()
	{
		gameObject.renderer.enabled = false;
		anim = null;
	}
	
	public virtual void difereciaIniciada()
	{
		anim = null;
	}
	
	public virtual IEnumerator iniciarDiferencia(int numDiferencia, float tiempoDelay)
	{
		gameObject.renderer.enabled = false;
		numeroDiferencia = numDiferencia;
		// Re-reading here keeps the modulo below from dividing by zero when the count wasn't ready
		// earlier.
		if (numDiferenciasTotal < 1)
		{
			numDiferenciasTotal = spriteDiferencia.GetAnim("Diferencias").GetFrameCount();
		}
		// Number 1 gives frame 0; with 5 frames, number 7 gives 6 % 5 = 1. Number 0 gives -1,
		// since C# remainder keeps the dividend's sign.
		int num = (numeroDiferencia - 1) % numDiferenciasTotal;
		spriteDiferencia.PlayAnim("Diferencias", num);
		// Pausing leaves the card on that one frame instead of playing the animation.
		spriteDiferencia.PauseAnim();
		// Restores the scale, because the ending coroutines shrink the card to zero.
		transform.localScale = Vector3.one;
		yield return new WaitForSeconds(tiempoDelay);
		anim = FadeSpriteAlpha.Do(
			(SpriteRoot)gameObject.GetComponent("SpriteRoot"), EZAnimation.ANIM_MODE.To, new Color(0f, 0f, 0f, 0f), new Color(1f, 1f, 1f, 1f), new EZAnimation.Interpolator(EZAnimation.sinusInOut), kTiempoAparicion, 0, null, delegate {
			difereciaIniciada();
		}
		);
		iTween.ScaleFrom(gameObject, new Boo.Lang.Hash { {"scale", Vector3.zero}, {"time", kTiempoAparicion}, {"easetype", iTween.EaseType.easeOutBack}, {"delay", 0} });
		gameObject.name = "Diferencia_"+numeroDiferencia;
		// The renderer is switched on only after the fade and scale-in have started.
		yield return new WaitForSeconds(0.1f);
		gameObject.renderer.enabled = true;
	}
	
	public virtual IEnumerator verCarta()
	{
		iTween.Stop(gameObject);
		// The short wait leaves a moment for iTween.Stop to take effect before a new iTween call
		// on the same object.
		yield return new WaitForSeconds(0.01f);
		Hashtable sonido = new Boo.Lang.Hash();
		sonido.Add("audioclip", sonidoToque);
		sonido.Add("pitch", 1f + UnityEngine.Random.Range(-0.2f, 0.2f));
		sonido.Add("volume", 0.7f);
		iTween.Stab(gameObject, sonido);
	}
	
	public virtual void activarCarta() {

	}
	
	public virtual IEnumerator volverCarta(float tiempoDelay)
	{
		yield return new WaitForSeconds(tiempoDelay);
		iTween.Stop(gameObject);
		yield return new WaitForSeconds(0.01f);
		Hashtable sonido = new Boo.Lang.Hash();
		sonido.Add("audioclip", sonidoToque);
		sonido.Add("pitch", 1f + UnityEngine.Random.Range(-0.2f, 0.2f));
		sonido.Add("volume", 0.7f);
		// A random delay of up to 0.1 s keeps several cards from sounding at exactly the same
		// moment.
		sonido.Add("delay", UnityEngine.Random.Range(0f, 0.1f));
		iTween.Stab(gameObject, sonido);
	}
	
	public virtual IEnumerator volverSinActivarCarta(float tiempoDelay)
	{
		yield return new WaitForSeconds(tiempoDelay);
		iTween.Stop(gameObject);
		yield return new WaitForSeconds(0.01f);
		Hashtable sonido = new Boo.Lang.Hash();
		sonido.Add("audioclip", sonidoToque);
		sonido.Add("pitch", 1f + UnityEngine.Random.Range(-0.2f, 0.2f));
		sonido.Add("volume", 0.7f);
		sonido.Add("delay", UnityEngine.Random.Range(0f, 0.1f));
		iTween.Stab(gameObject, sonido);
	}
	
	public virtual IEnumerator bienDiferencia(float tiempoDelay)
	{
		yield return new WaitForSeconds(tiempoDelay);
		iTween.Stop(gameObject);
		yield return new WaitForSeconds(0.01f);
		float tiempoEfecto = 1.45f;
		Hashtable punch = new Boo.Lang.Hash();
		punch.Add("amount", new Vector3(0.45f, 0.45f, 0f));
		punch.Add("time", tiempoEfecto);
		iTween.PunchScale(gameObject, punch);
	}
	
	public virtual IEnumerator animarFinal(float tiempoDelay)
	{
		// Cards are staggered by number: with kTiempoDelay 0.3, card 4 waits 1.2 s.
		yield return new WaitForSeconds(kTiempoDelay * numeroDiferencia);
		Hashtable punch = new Boo.Lang.Hash();
		punch.Add("amount", new Vector3(0.65f, 0.65f, 0f));
		punch.Add("time", 2.5f);
		iTween.PunchScale(gameObject, punch);
		Hashtable segundoPunch = new Boo.Lang.Hash();
		segundoPunch.Add("amount", new Vector3(0.45f, 0.45f, 0f));
		segundoPunch.Add("time", 2.5f);
		// The second, smaller punch is delayed 2.5 s, the length of the first, so they play one
		// after the other.
		segundoPunch.Add("delay", 2.5f);
		iTween.PunchScale(gameObject, segundoPunch);
	}
	
	public virtual IEnumerator malDiferencia(float tiempoDelay)
	{
		yield return new WaitForSeconds(tiempoDelay);
		iTween.Stop(gameObject);
		yield return new WaitForSeconds(0.01f);
		// Resetting to scale 1 first stops this punch from starting at a half-punched or shrunken
		// size.
		transform.localScale = new Vector3(1, 1, 1);
		Hashtable punch = new Boo.Lang.Hash();
		punch.Add("amount", new Vector3(0.25f, 0.25f, 0f));
		punch.Add("time", 1.05f);
		iTween.PunchScale(gameObject, punch);
	}
	
	public virtual IEnumerator morirCarta(float tiempoDelay)
	{
		yield return new WaitForSeconds(tiempoDelay);
		iTween.Stop(gameObject);
		yield return new WaitForSeconds(0.01f);
	}
	
	public virtual void destruirObjeto()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
	
	/// <summary>
	/// Shrinks and fades over half of kTiempoAparicion after tiempoDelay; the fade's callback hides
	/// the renderer and clears anim, so iniciarDiferencia can reuse the card.
	/// </summary>
	public virtual IEnumerator terminarDiferencia(float tiempoDelay)
	{
		iTween.Stop(gameObject);
		if (anim != null) {
			anim.Stop();
		}
		yield return new WaitForSeconds(0.01f);
		iTween.ScaleTo(gameObject, new Boo.Lang.Hash { {"scale", Vector3.zero}, {"time", (kTiempoAparicion/2)}, {"easetype", iTween.EaseType.easeInBack}, {"delay", tiempoDelay} });
		FadeSpriteAlpha.Do(
			(SpriteRoot)gameObject.GetComponent("SpriteRoot")
			, EZAnimation.ANIM_MODE.To
			, new Color(0f, 0f, 0f, 0f)
			, new EZAnimation.Interpolator(EZAnimation.sinusInOut)
			, kTiempoAparicion/2, tiempoDelay, null
			, delegate {
			inicializarDiferencia();
		}
		);
	}
	
	/// <summary>
	/// Same shrink and fade as terminarDiferencia, but the fade's callback destroys the game
	/// object.
	/// </summary>
	public virtual IEnumerator destruirDiferencia(float tiempoDelay)
	{
		iTween.Stop(gameObject);
		if (anim != null) {
			anim.Stop();
		}
		yield return new WaitForSeconds(0.01f);
		iTween.ScaleTo(gameObject, new Boo.Lang.Hash { {"scale", Vector3.zero}, {"time", (kTiempoAparicion/2)}, {"easetype", iTween.EaseType.easeInBack}, {"delay", tiempoDelay} });
		FadeSpriteAlpha.Do(
			(SpriteRoot)gameObject.GetComponent("SpriteRoot")
			, EZAnimation.ANIM_MODE.To
			, new Color(0f, 0f, 0f, 0f)
			, new EZAnimation.Interpolator(EZAnimation.sinusInOut)
			, kTiempoAparicion/2, tiempoDelay, null
			, delegate {
			destruirObjeto();
		}
		);
	}
	
}
