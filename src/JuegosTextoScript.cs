/*
 * Animates a SpriteText label with iTween and sets its text, either directly or with a scale
 * punch. Awake records the starting scale, and each animation resets to it before tweening. This
 * way repeated punches or pop-ins start from the same size rather than from a scale left
 * mid-tween. Time values are shown as minutes and seconds after a fixed prefix.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class JuegosTextoScript : MonoBehaviour {
	
	Vector3 scalaInicial;

    Color colorInicial;

	public float k_TiempoAnimaciones = 1.25f;
	public float k_TiempoAnimacionInicial = 1.25f;

	public Vector3 k_EscalaPunch = new Vector3(1.1f,1.1f,0);
	
	public float k_DelayPunch = 0;
	
	SpriteText textoSprite;
	
	//Use this for initialization
	public virtual void Awake () 
	{
		scalaInicial = gameObject.transform.localScale;
		colorInicial = gameObject.renderer.material.color;
		textoSprite = (SpriteText)this.gameObject.GetComponent("SpriteText");
		
	}

	public virtual void animacionInicial(){
		
		
		transform.localScale = scalaInicial;
		
		iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.zero, "time", k_TiempoAnimacionInicial, "delay", 0f, "easetype", iTween.EaseType.easeOutBack));
		
	}
	
	public virtual void animacionActualizarFinal(){

	 	// A bigger, longer punch than animacionActualizar: 1.3 over 2.5 s, with no delay.
	 	StartCoroutine (animacionPunch(2.5f, new Vector3(1.3f,1.3f,0), 0));
		
	}
	
	public virtual void animacionActualizar(){

	 	StartCoroutine (animacionPunch(k_TiempoAnimaciones, k_EscalaPunch, k_DelayPunch));
		
		
	}
	
	/// <summary>
	/// Running tweens are stopped, with a short wait, before the scale is reset, so the stopped
	/// tween no longer changes it. Then a punch of punchTotal plays after punchDelay.
	/// </summary>
	public virtual IEnumerator animacionPunch(float tiempoPunch, Vector3 punchTotal, float punchDelay){
		
		if(iTween.Count(this.gameObject) > 0){
			
			iTween.Stop(this.gameObject);
			
			yield return new WaitForSeconds(0.01f);
		
		}
		gameObject.transform.localScale = scalaInicial;

		iTween.PunchScale(gameObject, iTween.Hash("amount", punchTotal, "delay", punchDelay,"time", tiempoPunch));
		
	}
	
	public virtual void animarColor(Color color){
		
		iTween.ColorTo(gameObject, iTween.Hash("color", color, "time", k_TiempoAnimaciones));
		
	}
	
	public virtual void cambiarTextoAnimado(string textoNuevo){
		//Actualizacion el objeto
		textoSprite.Text = textoNuevo;
		animacionActualizar();
	}
	
	
	public virtual void cambiarTextoTiempoAnimado(int tiempoNuevo){
		
		 // Splits seconds into two-digit minutes and seconds: 125 gives 2 and 5, shown as "02:05".
		 // Past 99 minutes, the minutes simply take more digits.
		 int mis_mins = tiempoNuevo/60;
		 int mis_secs = tiempoNuevo%60;
			
			string texto = "[#FFFFFFFF]W[#FFFFFFEE]";
		
			if(mis_mins < 10){
				texto = texto+"0";
			}
			texto = texto+string.Empty+mis_mins+":";
			if(mis_secs < 10){
				texto = texto+"0";
			}
			texto = texto+string.Empty+mis_secs;
			//Actualizacion el objeto
		  cambiarTextoAnimado(texto);
	}
	
	public virtual void cambiarTextoTiempo(int tiempoNuevo){
		
		 int mis_mins = tiempoNuevo/60;
		 int mis_secs = tiempoNuevo%60;
			
			string texto = "[#FFFFFFFF]W[#FFFFFFEE]";
		
			if(mis_mins < 10){
				texto = texto+"0";
			}
			texto = texto+string.Empty+mis_mins+":";
			if(mis_secs < 10){
				texto = texto+"0";
			}
			texto = texto+string.Empty+mis_secs;
			
		
		//Actualizacion el objeto
		
		textoSprite.Text = texto;
	}
	
	public virtual void inicarTextoAnimadoConDelay(string textoNuevo, float retraso){
		//Actualizacion el objeto
		textoSprite.Text = textoNuevo;

		transform.localScale = scalaInicial;

			// The text pops in from zero scale over 1.2 s, starting after retraso seconds.
			iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.zero, "time", 1.2f, "delay", retraso, "easetype", iTween.EaseType.easeOutBack));
	}
	
	public virtual IEnumerator esconder(float retraso){
		
			iTween.Stop(this.gameObject);
			
			yield return new WaitForSeconds(0.1f);
		
			// Shrinks to zero over half of k_TiempoAnimacionInicial, which is 0.625 s by default,
			// starting after retraso.
			iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", k_TiempoAnimacionInicial/2, "delay", retraso,"easetype", iTween.EaseType.easeOutSine));
			
			
	}
	
	
}
