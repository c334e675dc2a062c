/*
 * Runs the memory game. Awake builds a grid of card objects that spans the posicionador's bounds.
 * Each round, nuevoJuego keeps numCartas distinct faces out of 1..numCartasTotales, adds each face
 * twice, shuffles them and deals them to the cards. tratarToque holds the first flipped card in
 * cartaUltimaTocada and compares the second one with it, counting pairs and misses. Results go to
 * a PlayMaker FSM as events, and actualizarPuntuacion turns the time played and the misses into
 * points on a global FSM int.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class JuegoMemoriaControlador : MonoBehaviour
{
	////// VARIABLES PREFAB ////////////
	public GameObject cartaMemoria;
		//Para indicar posiciones
	public Transform posicionador;
	
	public int numCartas = 9;
		
		//Número de filas que queremos en total;Siempre impar para simetría/medio posible
	public int numFilas = 3;
	
	
	/// VARIABLES EN GLOBAL //
	private Vector3 activePoint;
	private int kNumToqueMouse = 25;
	private Array tocados = new Array();
	
		//Tiempo de delay al iniciar las cartas.
	private float kDelayCartas = 0.25f;
	
		//Número de cartas detectadas hasta por si se ha terminado
	private int numCartasEncontradas = 0;
	
	public int numCartasTotales = 10;
	
	private JuegoMemoriaCarta cartaActual;
	
		//Array de todas las cartas en juego
	private Array arrayCartas = new Array();
	private Array arrayNumeros = new Array();
		//Apunta a la útltima para saber si son pareja.
	private JuegoMemoriaCarta cartaUltimaTocada;

		//Audio Clip cuando acertamos
	public AudioClip sonidoAcierto;
	
	public PlayMakerFSM m_controlador;
	
	private float tiempoInicio;
	private int numFallosActuales;
	private bool juegoFinalizado;
	private float kTiempoFinalizacion = 0.5f;
	private int kMaximoFallos = 20;
	
	public void Awake ()
	{
		// Writes slot kNumToqueMouse of tocados, the index that mouse clicks use in tratarToque.
		tocados[kNumToqueMouse]=null;
		
		iniciarJuego();
		
	}
	
	public void Start ()
	{
	}
	
	public IEnumerator juegoTerminado ()
	{
		Debug.Log("Juego TERMINADO");
		yield return new WaitForSeconds(3.6f);
		m_controlador.SendEvent("Partida Terminada");
	}
	
	public static void  RandomizeArray (Array arr)
	{
		// Swaps each element with one at an index up to its own, taken from Random.Range(0,i+1),
		// which with ints excludes its upper bound.
		for (int i = arr.length - 1; i > 0; i--){
			
			// For example, when i is 3, r is one of 0 to 3, so an element may stay where it is.
			var r = Random.Range(0,i+1);
			var tmp = arr[i];
			arr[i] = arr[r];
			arr[r] = tmp;
		}
	}
	
	/// <summary>
	/// Discards numCartasTotales-numCartas distinct numbers and then deals every other number
	/// twice. With 10 and 9, one number is dropped, which leaves 18 entries.
	/// </summary>
	public void actualizarArrayNumeros ()
	{
		Array descartados = new Array();
		bool encontrado = false;
		for (int i=0;i<numCartasTotales-numCartas;i++) {
			// The integer Random.Range excludes its upper bound, hence numCartasTotales+1.
			int num = Random.Range(1,numCartasTotales+1);
			encontrado = false;
			for (int j=0;j<descartados.length;j++) {
				if(descartados[j].Equals(num)) {
					// A repeated draw steps i back, so the loop keeps drawing until it has the
					// full count of distinct discards.
					i--;
					encontrado = true;
				}
			}
			if(!encontrado)
				descartados.Add(num);
		}
		arrayNumeros = new Array();
		for (int i=1;i<=numCartasTotales;i++) {
			encontrado = false;
			for (int j=0;j<descartados.length;j++) {
				if(descartados[j].Equals(i)) {
					Debug.Log("Descartamos el:"+i);
					encontrado = true;
				}
			}
			if(!encontrado) {
				arrayNumeros.Add(i);
				arrayNumeros.Add(i);
			}
		}
		
		RandomizeArray(arrayNumeros);
	}
	
	public void iniciarJuego ()
	{
		// Integer division: 9 cards over 3 rows gives 6 per row, which makes 18 cards. 9 cards
		// over 4 rows gives only 4 per row.
		int numCartasPorFila = (numCartas*2)/(numFilas);
		Vector3 posicionActual = posicionador.transform.position;
		float filaPosY = posicionador.transform.position.y - posicionador.transform.lossyScale.y/2;
		float filaMaxY = posicionador.transform.position.y + posicionador.transform.lossyScale.y/2;
		float filaPosX = posicionador.transform.position.x - posicionador.transform.lossyScale.x/2;
		float filaMaxX = posicionador.transform.position.x + posicionador.transform.lossyScale.x/2;
		
		// Rows are half the height apart when numFilas is 3, which puts them at the top edge, the
		// centre and the bottom edge.
		float diferenciFila = ((posicionador.transform.lossyScale.y/2)/(numFilas-2));
		// Columns run from the left edge to the right edge, since there are numCartasPorFila-1
		// gaps.
		float diferenciColumna = posicionador.transform.lossyScale.x/(numCartasPorFila-1);
		
		
		GameObject carta = null;
		
		float columnaActual = filaPosX;
		float filaActual = filaMaxY;
		int i,j;
		int numCartaActual;
		
		UIPanel panel = (UIPanel) transform.parent.GetComponent("UIPanel");
		
		for(i=0;i<numFilas;i++) {
			for(j=0;j<numCartasPorFila;j++) {
				
			
				numCartaActual = j+i*numCartasPorFila;
				
				posicionActual.x = columnaActual + (diferenciColumna)*j; 
				posicionActual.y = filaActual - diferenciFila*i;
				
				carta = (GameObject) Instantiate(cartaMemoria, posicionActual, Quaternion.identity);
				carta.transform.parent = gameObject.transform;
				
				arrayCartas.push(carta);
				
				panel.AddChild(carta);
				// Both the card and its "Reverso" child are registered with the parent's UIPanel.
				panel.AddChild(carta.transform.Find("Reverso").gameObject);
			}
		}
	}
	
	public void nuevoJuego ()
	{
		cartaUltimaTocada = null;
		numCartasEncontradas = 0;
		actualizarArrayNumeros();
		JuegoMemoriaCarta cartaActual = null;
		GameObject objectActual = null;
		
		
		// Each card takes the number at its own index, so arrayNumeros must have at least as many
		// entries as arrayCartas.
		for(int i=0;i<arrayCartas.length;i++) {
			objectActual = (GameObject)arrayCartas[i];
			// The name begins with the prefab's name, and tratarToque matches that prefix to
			// recognise a card.
			objectActual.name = cartaMemoria.name+"-"+arrayNumeros[i];
			
			cartaActual = (JuegoMemoriaCarta) objectActual.GetComponent("JuegoMemoriaCarta");
			
			// Each card starts 0.125 s after the one before it.
			cartaActual.StartCoroutine_Auto(cartaActual.iniciarCarta((int)arrayNumeros[i], (i*kDelayCartas)/2));
		
		}
		
		tiempoInicio = Time.time;
		numFallosActuales = 0;
		juegoFinalizado = false;
	}
	
	public void comenzarJuego ()
	{
		Debug.Log("Memoria: Me han dicho que empiece");
		
		// The grid is built only if Awake has not already built it.
		if (arrayCartas.length==0) iniciarJuego();
		
		nuevoJuego();
	}
	
	public void animarTodasLasCartas ()
	{
		int i=1;
		JuegoMemoriaCarta cartaActual = null;
		foreach (GameObject carta in arrayCartas) {
			cartaActual = (JuegoMemoriaCarta) carta.GetComponent("JuegoMemoriaCarta");
			
			// The delays are staggered by 0.25 s and start at 0.25 s.
			cartaActual.StartCoroutine_Auto(cartaActual.bienCarta(kDelayCartas*(i++)));
			
		}
	}
	
	public IEnumerator correctaPareja ()
	{
		yield return new WaitForSeconds(1);
		m_controlador.SendEvent("Correcta Pareja");
		
		// By the time this runs, the caller has already counted the pair, so the first pair plays
		// at pitch 0.78 and each later pair 0.08 higher.
		iTween.Stab(gameObject,iTween.Hash("audioclip",sonidoAcierto,"pitch",0.7f+numCartasEncontradas*0.08f,
				"volume",0.8f));
	}
	
	public void tratarToque (Vector3 pos ,int num )
	{
		RaycastHit hit;
		
		Ray ray = Camera.main.ScreenPointToRay(pos);
		
			// Only objects within 100 units along the ray are considered.
			if (Physics.Raycast (ray, out hit, 100)) {
				GameObject actualGO = hit.transform.gameObject;
				string nombre = actualGO.name;
				
				// A hit object's name shorter than the prefab name is kept whole, and so never matches.
				nombre = nombre.Substring(0,Mathf.Min(nombre.Length,cartaMemoria.name.Length));
				if (nombre!=cartaMemoria.name) return;
				
				tocados[num]=hit.transform;
				
				cartaActual = (JuegoMemoriaCarta) actualGO.GetComponent("JuegoMemoriaCarta");
				
				// Only cards that are ready and face down respond. A touch on a face-up card
				// changes nothing.
				if(cartaActual.activa==true) {
				
					cartaActual.verCarta();
					
				
					if(cartaUltimaTocada!=null) {
						//Pareja acertada
						if (cartaActual.numeroCarta==cartaUltimaTocada.numeroCarta) {
							
							cartaActual.StartCoroutine_Auto(cartaActual.bienCarta(1.0f));
							cartaUltimaTocada.StartCoroutine_Auto(cartaUltimaTocada.bienCarta(1.0f));
							StartCoroutine_Auto(correctaPareja());
							numCartasEncontradas++;
							
							// The game ends once numCartas pairs have been found.
							if (numCartasEncontradas>=numCartas) StartCoroutine_Auto(juegoTerminado());
							
						}
						//Pareja incorrecta
						else {
							numFallosActuales++;
							// Both cards flip back after 1 s, and volverCarta makes them active
							// again.
							cartaActual.StartCoroutine_Auto(cartaActual.volverCarta(1.0f));
							cartaUltimaTocada.StartCoroutine_Auto(cartaUltimaTocada.volverCarta(1.0f));
						}
							
						// Both outcomes clear the first card, so the next touch starts a new pair.
						cartaUltimaTocada = null;
						
					}
					//Pareja no comprobada
					else  {
						
						cartaUltimaTocada = cartaActual;
					}
				}
				
			}
	}
	
	public void Update ()
	{
		if (juegoFinalizado) return;
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				tratarToque (touch.position,touch.fingerId);
			}
			
		}
		
		if(Input.touchCount==0) {
			if (Input.GetMouseButtonDown(0)) {
				// The mouse is read only while there are no touches, and it uses its own slot,
				// kNumToqueMouse.
				tratarToque(Input.mousePosition,kNumToqueMouse);
			}
		}
		
	}
	
	public void finalizarJuego ()
	{
		juegoFinalizado = true;
		Debug.Log("Finalizar Memoria");
		m_controlador.SendEvent("Terminar Juego");
	}
	
	public void actualizarPuntuacion ()
	{
		float tiempoJugado = Time.time-tiempoInicio;
		// Time costs 50 points per 10 s, rounded: 64 s gives round(6.4) = 6, which is 300 points,
		// capped at 500.
		int puntosTiempoNumber = (int)Mathf.Round(tiempoJugado/10);
		int puntosTiempo = puntosTiempoNumber*50;
		if (puntosTiempo>500) puntosTiempo = 500;
		if (puntosTiempo<0) puntosTiempo = 0;
		
		
		int fallosAMirar = 0;
		// The first 7 misses cost nothing.
		if(numFallosActuales>7) fallosAMirar = numFallosActuales-7;
		
		float fallosRatio = (fallosAMirar+0)/((float)kMaximoFallos+0);
		// With 11 misses, 4/20 = 0.2, times 50 is 10, times 10 is 100 points. Together with 64 s
		// this adds 1000-400 = 600, clamped to the range 10 to 1000.
		int puntosFallos = (int)(Mathf.Round(fallosRatio*50)*10);
		if (puntosFallos>500) puntosFallos = 500;
		if (puntosFallos<0) puntosFallos = 0;
		
		int puntosAAnadir = 1000 - (puntosTiempo + puntosFallos);
		if (puntosAAnadir<10) puntosAAnadir = 10;
		if (puntosAAnadir>1000) puntosAAnadir = 1000;
		PlayMakerGlobals.Instance.Variables.GetFsmInt("Puntuacion Actual").Value += puntosAAnadir;
	}
}
