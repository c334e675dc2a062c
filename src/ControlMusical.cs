using System.Collections;
using UnityEngine;

public class ControlMusical : MonoBehaviour
{
	public AudioClip[] musicas;
	AudioClip musicaActual;
	AudioSource audioSource;
	bool mutado = false;
	
  public void Start ()
  {
  	audioSource = (AudioSource)gameObject.GetComponent ( "AudioSource" );
  }
  
  public IEnumerator CambiarMusica(int num) {
  	// Only a different clip fades out, waits the full second, swaps and fades in; the same clip
  	// just restarts if stopped.
  	if (audioSource.clip!=musicas[num]) {
			StartCoroutine(CrossfadeOut(1.0f));
			yield return new WaitForSeconds(1.0f);
			audioSource.Stop();
			//ReProducimos con la musica del Pool
			audioSource.clip=musicas[num];
			audioSource.Play();
			StartCoroutine(CrossfadeIn(1.0f));
  	} else {
  		//Si son iguales tenemos que comprobar que esté funcionando, sino hacemos el Fade
  		if (!audioSource.isPlaying) {
  			StartCoroutine(CrossfadeIn(1.0f));
  			audioSource.Play();
  		}
  	}
	}
	
  public IEnumerator PausarMusica() {
	  	StartCoroutine(CrossfadeOut(1.0f));
  		yield return new WaitForSeconds(1);
  		audioSource.Pause();
  }
  
  public void ContinuarMusica() {
  		audioSource.Play();
  		StartCoroutine(CrossfadeIn(1.0f));
  }
  
  public IEnumerator PausarMusicaTiempo(float segundos) {
  		StartCoroutine(CrossfadeOut(0.15f));
  		// Pauses at once, so the 0.15 s fade-out runs on silent audio; the wait adds that time
  		// back before resuming.
  		audioSource.Pause();
  		yield return new WaitForSeconds(segundos+0.15f);
  		ContinuarMusica();
  }
  
  /// <summary>
  /// Muting forces volume to 0, stops a running fade and fades skip while muted; unmuting jumps straight to full volume.
  /// </summary>
  public void toggleMute() {
  	//si estaba mutado lo desmutamos
  	mutado = !mutado;
  	//si no, muteamos
  	if (mutado) audioSource.volume = 0f;
  	else audioSource.volume = 1f;
  }
  
  
  
  
  
  
  //Va transformando el volumen poco a poco
  public IEnumerator CrossfadeIn(float duration)
  {
  		if (mutado) yield break;
  		Debug.Log("FadeIn:"+audioSource.clip);
  		float startTime = Time.time;
    	float endTime = startTime + duration;
    	// Volume climbs linearly from 0 toward 1; the loop may end just short of 1, e.g. at 0.98
    	// on the last frame. Muting stops it.
    	while(Time.time < endTime && !mutado)	{
	        float interpValue = (Time.time - startTime) / duration;
	        audioSource.volume = interpValue;
	        yield return null; // wait until the next frame.
    	}
  }
 
  public IEnumerator CrossfadeOut(float duration) {
  	if (mutado) yield break;
  	
		// Nothing to fade without a clip.
		if (audioSource.clip==null) {
			yield break;
	  } //no hacemos Cros sobre algo que no suena ya de por si
  	
  		Debug.Log("FadeOut:"+audioSource.clip);
  		float startTime = Time.time;
    	float endTime = startTime + duration;
    	while(Time.time < endTime && !mutado) {
	        float interpValue = (Time.time - startTime) / duration;
	        audioSource.volume = 1 - interpValue;
	        yield return null; // wait until the next frame.
    	}
  }
 
  
}
