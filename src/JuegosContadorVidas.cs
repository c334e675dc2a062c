/*
 * Spawns life balls as children of this object, numbers them, and later ends them all. crearVidas
 * adds one to the global "Vida Actual" per ball and writes the new value into that ball's "mi
 * numero" FSM variable. So with a current value of 2, crearVidas(3) creates balls numbered 3, 4
 * and 5. finJuego sets a flag that makes crearVidas do nothing until iniciarContador clears it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class JuegosContadorVidas : MonoBehaviour {

	public GameObject bolaVidasPrefab;
	
	private PlayMakerFSM m_VidasControlador;
	private bool juegoFinalizado=false;
	
	// Use this for initialization
	public virtual void Start () {
		m_VidasControlador = (PlayMakerFSM)this.gameObject.GetComponent("PlayMakerFSM");
	}
	
	public virtual void iniciarContador(){
		juegoFinalizado = false;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		
	}
	
	public virtual IEnumerator finJuego(){
		juegoFinalizado = true;
		
		PlayMakerFSM m_controladorVida=null;
		foreach (Transform child in transform) 
		{
			iTween.Stop(child.gameObject);
			
			// After stopping a child's tweens, waits briefly before sending it "Terminar Juego".
			yield return new WaitForSeconds(0.01f);
			m_controladorVida = (PlayMakerFSM)child.gameObject.GetComponent("PlayMakerFSM");
			m_controladorVida.SendEvent("Terminar Juego");
		}
	}
	
	public virtual void crearVidas(int numeroVidas){
		
		if(juegoFinalizado)
			return;
			
		GameObject vidaNueva = null;
		PlayMakerFSM m_controladorVida = null;
		
		Debug.Log("Crear Vidas");
		
		for(var i = 0; i<numeroVidas; i++){
			vidaNueva = (GameObject) Instantiate(bolaVidasPrefab, transform.position, Quaternion.identity);
			vidaNueva.transform.parent = transform;
		
			// Each new life starts at zero scale under this object.
			vidaNueva.transform.localScale = Vector3.zero;
			
			PlayMakerGlobals.Instance.Variables.GetFsmInt("Vida Actual").Value = (PlayMakerGlobals.Instance.Variables.GetFsmInt("Vida Actual").Value+1);
			m_controladorVida = (PlayMakerFSM)vidaNueva.GetComponent("PlayMakerFSM");
			m_controladorVida.FsmVariables.GetFsmInt("mi numero").Value = PlayMakerGlobals.Instance.Variables.GetFsmInt("Vida Actual").Value;
			
		}
	
		
	}

}
