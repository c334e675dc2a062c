/*
 * Drives one box of the Arkanoid pool. cambiarFrame picks the box's frame and plays its appearing
 * fade and scale. cajaDesapareer grows and fades the box, then returns it to the pool. anim keeps
 * the fade-in handle until cajaAparecida clears it, so a disappearance can stop it first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class JuegoArkanoidCaja : MonoBehaviour
{
	private PackedSprite spriteCaja;
	
	public int numCaja;
	
	private EZAnimation anim;
	
	private Vector3 scalaInicial;
	
	private float kTiempoDesaparicion = 0.5f;
	
	private float kRetardoPorCaja = 0.015f;
	
	private float kTiempoAparicion = 0.8f;
	
	private float kDelayPiezas = 0.25f;
	
	public virtual void Awake ()
	{
	}
	
	public virtual void Start ()
	{
		numCaja = 0;
		scalaInicial = this.transform.localScale;
		spriteCaja = this.GetComponent(typeof(PackedSprite)) as PackedSprite;
	}
	
	public virtual void OnSpawned ()
	{
	}
	
	public virtual void cajaAparecida ()
	{
		anim = null;
	}
	
	public virtual void cajaDesAparecida ()
	{
		if (this.gameObject != null) {
			// The box is moved under the pool's group before it is despawned.
			this.transform.parent = PoolManager.Pools["Arkanoid"].group;
			PoolManager.Pools["Arkanoid"].Despawn(this.transform);
		}
	}
	
	public virtual void cajaDesapareer ()
	{
		// Index 0 gives no extra delay.
		StartCoroutine(cajaDesapareer(0));
	}

	public virtual IEnumerator cajaDesapareer (float num)
	{
		// Stagger per box; for example, num 10 gives 10 × 0.015 = 0.15 s.
		float retardo = num * kRetardoPorCaja;
		// Stops any running appear tweens so they do not fight the disappearance.
		iTween.Stop(this.gameObject);
		if (anim != null) {
			anim.Stop();
		}
		yield return new WaitForSeconds(0.01f);
		Hashtable parametros = new Hashtable();
		parametros.Add("amount", new Vector3(1.6f, 1.6f, 1f));
		parametros.Add("time", 1f);
		parametros.Add("easetype", iTween.EaseType.easeInOutSine);
		// When the scaling finishes, cajaDesAparecida returns the box to the pool.
		parametros.Add("onComplete", "cajaDesAparecida");
		parametros.Add("delay", retardo);
		iTween.ScaleBy(this.gameObject, parametros);
		FadeSpriteAlpha.Do(spriteCaja, EZAnimation.ANIM_MODE.To, new Color(0, 0, 0, 0), EZAnimation.expOut, 1f, retardo, null, null);
	}
	
	public virtual IEnumerator cajaDesaparecerConRetraso (float retardo)
	{
		yield return new WaitForSeconds(retardo);
		this.cajaDesapareer();
	}
	
	public virtual void cambiarFrame (int level, int pos)
	{
		if (spriteCaja == null) {
			spriteCaja = this.GetComponent(typeof(PackedSprite)) as PackedSprite;
		}
		// The frame index wraps around. For example, level 3, pos 5 and 8 frames give (5 + 2) % 8
		// = 7; level 1 uses pos directly.
		int numFrames = spriteCaja.GetAnim("Piezas").GetFrameCount();
		int lv = level - 1;
		spriteCaja.PlayAnim("Piezas", (pos + lv) % numFrames);
		numCaja = pos;
		spriteCaja.PauseAnim();
		// Boxes come back from the pool reused, so the collider and scale are restored here.
		this.collider.enabled = true;
		this.transform.localScale = Vector3.one;
		// Boxes appear one after another: pos 4 waits 4 × 0.25 = 1 s.
		anim = FadeSpriteAlpha.Do(spriteCaja, EZAnimation.ANIM_MODE.To, new Color(0, 0, 0, 0), new Color(1, 1, 1, 1), EZAnimation.expInOut, kTiempoAparicion, pos * kDelayPiezas, null, null);
		Hashtable parametros = new Hashtable();
		parametros.Add("scale", Vector3.zero);
		parametros.Add("time", kTiempoAparicion);
		parametros.Add("easetype", iTween.EaseType.easeOutExpo);
		parametros.Add("oncomplete", "cajaAparecida");
		parametros.Add("delay", pos * kDelayPiezas);
		// Scales up from zero to the Vector3.one set above.
		iTween.ScaleFrom(this.gameObject, parametros);
	}
	
	public virtual void Main ()
	{
	}
}
