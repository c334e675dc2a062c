/*
 * Drives one memory-game card: its face is a frame of the sprite's "Cartas" animation, and its
 * flips are iTween events looked up by name on the same GameObject. The activa flag gates play:
 * iniciarCarta sets it once a face is chosen, verCarta clears it when flipped up, and volverCarta
 * sets it again after flipping back. volverSinActivarCarta and bienCarta act only while activa is
 * false and leave it unchanged, while morirCarta ignores it. The controller runs these as
 * coroutines with delays.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class JuegoMemoriaCarta : MonoBehaviour
{
	public int numeroCarta=0;
	public int numCartasTotal=0;
	private iTweenEvent animUp;
	private iTweenEvent animDown;
	private iTweenEvent animBien;
	
	private PackedSprite spriteCarta;
	
	public bool activa;
	
	public AudioClip sonidoGiro1;
	public AudioClip sonidoGiro2;
	
	public void Awake ()
	{
		animUp = iTweenEvent.GetEvent(gameObject, "GiroUp");
		animDown = iTweenEvent.GetEvent(gameObject, "GiroDown");
		animBien = iTweenEvent.GetEvent(gameObject, "GiroBien");
		
		spriteCarta = GetComponent(typeof(PackedSprite)) as PackedSprite;
		// -1 marks a card that has never been dealt, so the first iniciarCarta skips the
		// flip-back.
		numeroCarta = -1;
		activa = false;
		
		numCartasTotal = spriteCarta.GetAnim("Cartas").GetFrameCount();
	}
	
	public void Start ()
	{
		// The frame count is read again in Start, and iniciarCarta rereads it if it is still below
		// 1.
		numCartasTotal = spriteCarta.GetAnim("Cartas").GetFrameCount();
	}
	
	public IEnumerator iniciarCarta (int numCarta ,float  tiempoDelay)
	{
		// A dealt card that is still face up is first flipped down without reactivation, with a
		// one-second wait before its face is swapped.
		if (activa == false && numeroCarta!=-1) {
			yield return new WaitForSeconds(tiempoDelay);
			StartCoroutine_Auto(volverSinActivarCarta(0));
			activa = false;
			yield return new WaitForSeconds(1);
			activa = false;
		}
		numeroCarta = numCarta;
		
		if (numCartasTotal<1) numCartasTotal = spriteCarta.GetAnim("Cartas").GetFrameCount();
		// Card numbers start at 1: card 1 shows frame 0, and with 10 frames card 11 also shows
		// frame 0.
		int proximoFrame = (numeroCarta-1)%numCartasTotal;
		spriteCarta.PlayAnim("Cartas",proximoFrame);
		// Pausing holds the chosen frame so the face does not animate.
		spriteCarta.PauseAnim();
		activa = true;
	}
	
	public void verCarta ()
	{
		if(activa) {
			activa = false;
			iTween.Stop(gameObject);
			animUp.Play();
			
			// Pitch is varied randomly between 0.8 and 1.2.
			iTween.Stab(gameObject,iTween.Hash("audioclip",sonidoGiro1,"pitch",1f+Random.Range(-0.2f,0.2f),
				"volume",0.7f));
	
		}
	}
	
	public void activarCarta ()
	{
		activa = true;
	}
	
	public IEnumerator volverCarta (float tiempoDelay)
	{		
		if(activa == false) {
			
			yield return new WaitForSeconds(tiempoDelay);
			
			iTween.Stop(gameObject);
			animDown.Play();
			activa = true;
			
			iTween.Stab(gameObject,iTween.Hash("audioclip",sonidoGiro2,"pitch",1f+Random.Range(-0.2f,0.2f),
				"volume",0.7f,"delay",Random.Range(0,0.1f)));
		}
	}
	
	public IEnumerator volverSinActivarCarta (float tiempoDelay)
	{		
		if(activa == false) {
			
			yield return new WaitForSeconds(tiempoDelay);
			
			iTween.Stop(gameObject);
			animDown.Play();
			
			iTween.Stab(gameObject,iTween.Hash("audioclip",sonidoGiro2,"pitch",1f+Random.Range(-0.2f,0.2f),
				"volume",0.7f,"delay",Random.Range(0,0.1f)));
		}
	}
	
	public IEnumerator bienCarta (float tiempoDelay)
	{
		if(activa==false) {
			yield return new WaitForSeconds(tiempoDelay);
			iTween.Stop(gameObject);
			animBien.Play();
		}
	}
	
	/// <summary>
	/// Plays the same tween as bienCarta after the delay, whatever activa holds.
	/// </summary>
	public IEnumerator morirCarta (float tiempoDelay)
	{
		yield return new WaitForSeconds(tiempoDelay);
		iTween.Stop(gameObject);
		animBien.Play();
	}
}
