/*
 * Plays one of nine clips set in the inspector as a one-shot on this object's audio source, with
 * one parameterless method per clip.
 */
using UnityEngine;

public class ControladorJuegoSonidos : MonoBehaviour
{
	public AudioClip sonido1,sonido2,sonido3,sonido4,sonido5,sonido6,sonido7,sonido8,sonido9;

	public void Update ()
	{
		
	}
	
	public void playSonido(AudioClip sonido) {
		// PlayOneShot lets overlapping sounds play together without cutting each other off.
		audio.PlayOneShot(sonido);
	}	

	public void play1() {	playSonido(sonido1); }	
	public void play2() {	playSonido(sonido2); }	
	public void play3() {	playSonido(sonido3); }	
	public void play4() {	playSonido(sonido4); }	
	public void play5() {	playSonido(sonido5); }	
	public void play6() {	playSonido(sonido6); }	
	public void play7() {	playSonido(sonido7); }	
	public void play8() {	playSonido(sonido8); }	
	public void play9() {	playSonido(sonido9); }
}
