using UnityEngine;
using System.Collections;

[System.Serializable]
public class JuegosCrono : MonoBehaviour {
   
	//Variables del cronómetro
	private bool cronoActivado;
	private int minsActual;
	private int secsActual;
	private int minsAnterior, secsAnterior;
    private float tiempoInicio;
    private float diferenciaTiempo;

	//Objeto de texto
	private SpriteText textoLabel;
	
	private PlayMakerFSM m_controlador;
	
	public virtual void Awake()    
	{
		cronoActivado= false;
		textoLabel = (SpriteText)this.gameObject.GetComponent("SpriteText");
		m_controlador = (PlayMakerFSM)this.gameObject.GetComponent("PlayMakerFSM");
	}
	
	//Activar Crono	
	public virtual void ActivarCrono()
	{
		cronoActivado = true;
		
		// Based on Time.time, so pausing through timeScale also stops the clock.
		tiempoInicio = Time.time; 
		
		minsAnterior=0;
		secsAnterior=0;
	}
	
	public virtual void DesactivarCrono()
	{
		cronoActivado = false;
	}
	
	public virtual void ComprobarRecord()
	{
		cronoActivado = false;
		
		// Elapsed time is taken again here, so the stored result matches the moment of checking.
		diferenciaTiempo = Time.time - tiempoInicio;
		
		int recordActual = PlayMakerGlobals.Instance.Variables.GetFsmInt("recordActual").Value;
		
		//Si el tiempo de record es 0 o la diferencia de tiempo del intento actual es menor que el record, en ese caso es nuevo record
		if(recordActual <= 0 || diferenciaTiempo < recordActual){
			
			//Pasar a int la diferencia de tiempo
			PlayMakerGlobals.Instance.Variables.GetFsmInt("recordActual").Value = (int)diferenciaTiempo;
			m_controlador.SendEvent("Record Superado");
			
		}else{
			m_controlador.SendEvent("Record No Superado");
		}
		
	}
	
	public virtual int DiferenciaTotal()
	{
		return (int)diferenciaTiempo;
	}

	
	//Actualizar el tiempo
	// Update is called once per frame
	public virtual void Update () 
	{
		if (cronoActivado == false)
		{
		    return;
		}
		
        diferenciaTiempo = Time.time - tiempoInicio;
		
		//Sacar los minutos y los segundos	
		minsActual = (int)((diferenciaTiempo /60));	
		secsActual = (int)((diferenciaTiempo % 60));
		
		
		//Animar escalde de los minutos y los segundos
			if(iTween.Count(this.gameObject)==0){
			// A minute change gets the bigger pulse and takes precedence over the seconds pulse.
			if(minsAnterior < minsActual){
				
			iTween.PunchScale(this.gameObject, iTween.Hash("amount", new Vector3(0.4f,0.4f,0), "time", 0.9f));
			}else if(secsAnterior < secsActual){
			
			iTween.PunchScale(this.gameObject, iTween.Hash("amount", new Vector3(0.15f,0.15f,0), "time", 0.85f));
			}
			}
		
		minsAnterior = minsActual;
		secsAnterior = secsActual;
		
		// Starts with the colour-tag prefix; both parts are zero-padded to two digits.
		string texto = "[#FFFFFFFF]M[#FFFFFFEE]";
		
			if(minsActual < 10){
				texto = texto+"0";
			}
			texto = texto+string.Empty+minsActual+":";
			if(secsActual < 10){
				texto = texto+"0";
			}
			texto = texto+string.Empty+secsActual;
		
		//Actualizacion el objeto
		textoLabel.Text = texto;
		
	}
	
	public virtual IEnumerator restarTiempo (int tiempo){
		

		// Stops the current pulse and waits a moment before resetting scale so the tween cannot
		// overwrite it.
		iTween.Stop(this.gameObject);
		
		yield return new WaitForSeconds(0.01f);
	
		this.transform.localScale = Vector3.one;
		// Moving the start forward in time adds the given seconds to the clock shown.
		tiempoInicio -= tiempo;
		
	}
}
