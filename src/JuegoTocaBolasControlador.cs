/*
 * Runs a tap-the-balls round. While the round is active and not paused, Update spawns a random
 * ball prefab across the spawn band on a timer. It sends each new touch, or a mouse click when
 * there are no touches, to tratarToque. tratarToque raycasts the tap, reads the shared static
 * destroyed counter, and sends correct, wrong or level-cleared events to the PlayMaker controller.
 * actualizarPuntuacion turns that counter into score and resets it, and nivelSiguiente shortens
 * the spawn delay. The juegoFinalizado flag gates spawning and input: comenzarJuego clears it,
 * while finalizarJuego and terminarJuego set it and remove the balls.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[Serializable]
public class JuegoTocaBolasControlador : MonoBehaviour {

	/// <summary>
	/// Static, so every instance and any other script share one count; actualizarPuntuacion reads
	/// it and then sets it back to zero.
	/// </summary>
	public static int destroyed;


	//Particle effect for score
	public GameObject scoreParticle;
	public GUIText scoreText;
	
	//Audio for the blip
	public AudioClip crackSound;
	public AudioClip toqueBien;
	public Transform posicionador;
	public Transform paredSuelo;
	public GameObject paredes;
	
	private UIPanel panelPadre;
	private Color color;
	private Vector3 posicionTocada;
	private bool juegoFinalizado = true;
	
	//Array for instantiating
	public Transform[] arrayBolas;
	public float delayEntreBolas=0.5f;
	public float minDelayEntreBolas=0.2f;
	/// <summary>
	/// Starts above the default delay, so the first ball appears on the first active frame.
	/// </summary>
	float time = 1.0f;
	public PlayMakerFSM m_controlador;
	public PlayMakerFSM m_VidasControlador;
	int tocadasUltima = 0;
	int kNumToqueMouse = 25;
	
	/// <summary>
	/// Captured in Awake, before any shrinking, so activarSuelo can restore the floor to its full
	/// width.
	/// </summary>
	float escalaXparedSueloOriginal;
	
	bool pausado;
	 
	float posXSuelo;
	
	int k_CantidadPorBola = 5;
	
	public float delayInicialEntreBolas = 0.7f;
	public float cantidadVelocidadPorLevel = 0.05f; 
	
	public int numLineasPorLevel = 5;
	int numLineasActual;
	
	public virtual void Awake () {
		juegoFinalizado = true;
		paredSuelo.renderer.enabled = false;
		escalaXparedSueloOriginal = paredSuelo.localScale.x;
	}
	
	
	public virtual void Start(){
		juegoFinalizado=true;
		posXSuelo= paredSuelo.position.x;
		paredSuelo.renderer.enabled = false;
	}
	
	public virtual void comenzarJuego(){
		Debug.Log("Juego Bolas Comenzado");
		limpiarJuego(0);
		
		juegoFinalizado = true;
		paredSuelo.renderer.enabled = false;
		activarSuelo();
		juegoFinalizado = false;
	}
	
	public virtual void actualizarPuntuacion(){
		
		tocadasUltima = destroyed;
		destroyed = 0;
		int subidaPuntuacion = -10;
		
		if(tocadasUltima > 0){
			// Score grows with the square of the count: 3 balls give 5*3*3 = 45. With none the
			// change is -10, and the total below is clamped so it never drops under 0.
			subidaPuntuacion = k_CantidadPorBola*tocadasUltima*tocadasUltima;
		}
		
		
		Debug.Log("tocadasUltima:"+tocadasUltima+" subidaPuntuacion:"+subidaPuntuacion);
		PlayMakerGlobals.Instance.Variables.GetFsmInt("Puntuacion Actual").Value = (PlayMakerGlobals.Instance.Variables.GetFsmInt("Puntuacion Actual").Value)+subidaPuntuacion;
		if(PlayMakerGlobals.Instance.Variables.GetFsmInt("Puntuacion Actual").Value < 0){
			PlayMakerGlobals.Instance.Variables.GetFsmInt("Puntuacion Actual").Value = 0;
		}
	}
	
	public virtual void nivelSiguiente(){
		int nivelActual = PlayMakerGlobals.Instance.Variables.GetFsmInt("nivelActual").Value;
		// The delay falls by cantidadVelocidadPorLevel per level: level 4 gives 0.7-0.2 = 0.5 s,
		// and level 12 gives 0.1, which is clamped up to 0.2.
		delayEntreBolas = delayInicialEntreBolas-(nivelActual*cantidadVelocidadPorLevel);
		
		if(delayEntreBolas < minDelayEntreBolas){
			delayEntreBolas = minDelayEntreBolas;
		}
		
		Debug.Log("El delay está ahora a:"+delayEntreBolas);
		
		numLineasActual = 0;
	}

	public virtual void nuevaBola(){
		
        if ( juegoFinalizado == true )
        {
            return;
        }
		// The spawn x is picked between the left and right edges of posicionador, using its world
		// scale as its width.
		float posIzq = posicionador.position.x - (posicionador.lossyScale.x/2);
		float posDer = posicionador.position.x + (posicionador.lossyScale.x/2);
		// Rounding a value from -0.4 to Length-0.6 yields an index from 0 to Length-1; with 3
		// prefabs, -0.4..0.5 maps to 0 and 1.5..2.4 maps to 2.
		float indiceBola = Mathf.Round(UnityEngine.Random.Range(-0.4f,arrayBolas.Length-0.6f));
		Transform bola = Instantiate(arrayBolas[(int)indiceBola], new Vector3(UnityEngine.Random.Range(posDer,posIzq), posicionador.position.y, posicionador.position.z), posicionador.rotation) as Transform;
		// Parenting the ball here and naming it "Bola" is what lets limpiarJuego find it later.
		bola.parent = this.transform;
		bola.name = "Bola";
	}


	public virtual IEnumerator tratarToque (Vector3 pos,int num){
		//RaycastHit
		RaycastHit hit = new RaycastHit();
		
		//Disparar rayo
		Ray ray = Camera.main.ScreenPointToRay (pos);
		// Only taps that hit a rigidbody within 100 units count; any other tap does nothing.
		if (Physics.Raycast (ray,out hit,100))
		if(hit.rigidbody){
		//interaccion con los elementos
		posicionTocada = hit.collider.transform.position;
		hit.collider.gameObject.GetComponent<chack>().Start();
		audio.volume = 0.7f;
		// The counter is read right after calling Start on the hit object's chack component; zero
		// or less counts as a wrong tap.
		if(destroyed <= 0){	
			
			iTween.Stab( gameObject, iTween.Hash("audioclip", crackSound, "pitch", 1+UnityEngine.Random.Range(-0.1f,0.1f), "volume", 0.7f));
			m_controlador.SendEvent("Tocada Erronea");
			
		}else{
				
			// Adding 0f forces float division, so pitch rises from 0.8 toward 1.5 as lines pass:
			// with 5 per level, the third correct tap (2 done) plays at 0.8+0.7*0.4 = 1.08.
			float porcientoPitch = (0f+numLineasActual)/(0f+numLineasPorLevel);
			float nuevoPitch = 0.8f+(0.7f*porcientoPitch);
			
			iTween.Stab( gameObject, iTween.Hash("audioclip", toqueBien, "pitch", nuevoPitch, "volume", 0.8f));
			
			m_controlador.SendEvent("Tocada Correcta");
			numLineasActual++;
			
			if(numLineasActual >= numLineasPorLevel){
				// A short wait before the level event lets the correct-tap sound start first.
				yield return new WaitForSeconds(0.3f);
				m_controlador.SendEvent("Nivel Superado");
			}
		}
	
		}
	}

	public virtual void Update () {
		
		
		if (juegoFinalizado == true)
		{
		    return;
		}
		if (pausado == true)
		{
		    return;
		}
		//Time we wait
		time += Time.deltaTime;
		if (time >= delayEntreBolas){
			nuevaBola();
			//Reset timer
			time = 0;
		}
		
		foreach (Touch toque in Input.touches)
	    {
	        if (toque.phase == TouchPhase.Began)
	        {
	        	StartCoroutine(tratarToque(toque.position, toque.fingerId));
	        }
	    }
		// Mouse input is handled only when there are no touches, and it gets the fixed id
		// kNumToqueMouse.
		if(Input.touchCount == 0 && Input.GetMouseButtonDown(0)){

			StartCoroutine(tratarToque(Input.mousePosition,kNumToqueMouse));
		}
	}
	
	public virtual void scoresCalculation(){
		
	}
	
	public virtual void limpiarJuego(float tiempo){
		
		foreach (Transform child in transform) 
		{
			
			// Only children whose name starts with "Bola" are removed; each one scales to zero
			// over 0.5 to 0.95 s and is destroyed when that ends.
			if(child.gameObject.name.Substring(0,4) == "Bola"){ 
				
				float tiempoEncoger = 0.5f+UnityEngine.Random.Range(0,0.45f);
				iTween.ScaleTo(child.gameObject, iTween.Hash("scale", Vector3.zero, "time", tiempoEncoger, "easetype", iTween.EaseType.easeInOutSine));
				Destroy(child.gameObject, tiempoEncoger);
	
			}
		}
	}
	
	public virtual void activarSuelo(){
		paredSuelo.collider.enabled = true;
		paredSuelo.renderer.enabled = true;
		
			// The floor fades in from transparent and regrows to its original width over 1.5 s.
			iTween.FadeFrom(paredSuelo.gameObject, iTween.Hash("alpha", 1, "amount", 0, "time", 1.5f, "easetype", iTween.EaseType.easeOutSine));
			iTween.ScaleTo(paredSuelo.gameObject, iTween.Hash("x", escalaXparedSueloOriginal, "time", 1.5f, "easetype", iTween.EaseType.easeOutExpo));
	}
	
	public virtual void sueloDesactivado(){
		paredSuelo.renderer.enabled = false;
	}
	
	public virtual void desactivarSuelo(){
		// The floor stops colliding at once while it shrinks; the fade's oncomplete calls
		// sueloDesactivado, which hides the renderer after 0.5 s.
		paredSuelo.collider.enabled = false;
		
		iTween.ScaleTo(paredSuelo.gameObject, iTween.Hash("x", 0, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
		iTween.FadeFrom(paredSuelo.gameObject, iTween.Hash("alpha", 0, "amount", 1,"time", 0.5f, "easetype", iTween.EaseType.easeInSine,"oncomplete","sueloDesactivado","oncompletetarget", this.gameObject));
	}
	
	public virtual void finalizarJuego(){
		
		// Unpausing first restores Time.timeScale to 1, so the game is not left frozen after the
		// round ends.
		if(pausado){
			pausar();
		}
		
		Debug.Log("Juego Bolas Finalizado");
		juegoFinalizado = true;
		desactivarSuelo();
		limpiarJuego(3.01f);
	}
	
	public virtual void pausar(){
		// Toggles time between frozen and normal; Update also skips spawning and input while
		// paused.
		if(pausado){
			Time.timeScale = 1;
		}else{
			Time.timeScale = 0;
		}
		pausado = !pausado;
	}
	public virtual void terminarJuego(){
		
		if(pausado){
			pausar();
		}
		
		Debug.Log("Juego Bolas Terminado");
		juegoFinalizado = true;
		desactivarSuelo();
		// Unlike finalizarJuego, this also tells the controller FSM to end the game before the
		// balls shrink.
		m_controlador.SendEvent("Terminar Juego");
		
		limpiarJuego(1.01f);
	}

}
