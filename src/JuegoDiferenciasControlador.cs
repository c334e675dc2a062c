/*
 * Runs a number-matching game in Unity. A grid of JuegoDiferencia pieces is built under
 * posicionador and each piece is given a number, while a separate target piece in
 * contenedorDiferencia shows one number at a time for the player to find and tap on the grid.
 * comenzarJuego builds the grid once and starts nuevoJuego, which deals the numbers and signals
 * the PlayMaker FSM; nuevaDiferencia then draws each target from a shuffled pool and reshuffles
 * the grid between rounds. Update passes touches or clicks to tratarToque, which raycasts,
 * compares numbers, shows a pooled hit or miss marker, and either reports success to the FSM or
 * takes time off crono. The juegoFinalizado flag blocks input between rounds, and terminarJuego
 * tears everything down so the next start rebuilds the grid.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class JuegoDiferenciasControlador : MonoBehaviour
{
	/// <summary>
	/// Template for both the grid pieces and the target piece; tratarToque also matches hit names
	/// against its name.
	/// </summary>
	public GameObject diferenciaPrefab;
	public GameObject prefabAcierto;
	public GameObject prefabFallo;
	public JuegosCrono crono;
	public Transform posicionador;
	public Transform contenedorDiferencia;
	/// <summary>
	/// Numbers 1 to numDiferencias are dealt and drawn, and the grid holds numFilas rows of
	/// numDiferencias / numFilas pieces, so 10 and 2 give 2 rows of 5.
	/// </summary>
	public int numDiferencias = 10;
	public int numFilas = 2;
	private Vector3 activePoint;
	private int kNumToqueMouse = 25;
	/// <summary>
	/// Stagger step in seconds between pieces: the full step in animarTodasLasDiferencias, half a
	/// step when dealing in nuevoJuego and when destroying in terminarJuego.
	/// </summary>
	private float kDelayDiferencias = 0.12f;
	private float k_TiempoAnimacionAviso = 0.45f;
	/// <summary>
	/// Amount passed to crono.restarTiempo on each wrong tap.
	/// </summary>
	private int kTiempoPorFallo = 5;
	private int numDiferenciasEncontradas;
	/// <summary>
	/// The target piece; null until the first nuevaDiferencia creates it, and null again after
	/// terminarJuego.
	/// </summary>
	private JuegoDiferencia diferenciaActual;
	/// <summary>
	/// Grid pieces as GameObjects, in the order last shuffled by reordenarDiferencias;
	/// terminarJuego clears it so that comenzarJuego rebuilds the grid.
	/// </summary>
	private UnityScript.Lang.Array arrayDiferencias = new UnityScript.Lang.Array();
	/// <summary>
	/// Shuffled pool of numbers still to be drawn as targets, taken from its end by Pop.
	/// </summary>
	private UnityScript.Lang.Array arrayNumeros = new UnityScript.Lang.Array();
	private JuegoDiferencia diferenciaTocada;
	public AudioClip sonidoAcierto;
	public AudioClip sonidoFallo;
	private PlayMakerFSM m_controlador;
	private float tiempoInicio;
	private int numFallosActuales;
	/// <summary>
	/// While true, Update ignores all input. It starts true, and only nuevaDiferencia sets it
	/// false, 0.70 s after showing a new target.
	/// </summary>
	private bool juegoFinalizado = true;
	private float kTiempoFinalizacion = 0.5f;
	/// <summary>
	/// Set by terminarJuego so that a nuevaDiferencia still waiting stops before it uses
	/// diferenciaActual, which terminarJuego nulls.
	/// </summary>
	private bool terminandoJuego;
	public virtual void Awake()
	{
	}
	public virtual void Start()
	{
		// Every SendEvent call in this class goes to this FSM, so the state machine must sit on
		// the same GameObject and Start must already have run.
		m_controlador = (PlayMakerFSM) gameObject.GetComponent("PlayMakerFSM");
	}
	/// <summary>
	/// Logs the end, then after a fixed 3.60 s delay tells the FSM that the match is over.
	/// </summary>
	public virtual IEnumerator juegoTerminado()
	{
		Debug.Log("Juego TERMINADO");
		yield return new WaitForSeconds(3.60f);
		m_controlador.SendEvent("Partida Terminada");
	}
	
	public static void RandomizeArray(UnityScript.Lang.Array arr)
	{
		// Fisher-Yates shuffle: Range(0, i + 1) with ints excludes i + 1, so j runs from 0 to i;
		// with one element or none the loop does nothing.
		for (int i = arr.length - 1; i > 0; --i)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			object temp = arr[i];
			arr[i] = arr[j];
			arr[j] = temp;
		}
	}
	/// <summary>
	/// Rebuilds the pool as 1..numDiferencias in random order and discards any numbers left over.
	/// </summary>
	public virtual void actualizarArrayNumeros()
	{
		arrayNumeros = new UnityScript.Lang.Array();
		for (int i = 1; i <= numDiferencias; i++)
		{
			arrayNumeros.Add(i);
		}
		RandomizeArray(arrayNumeros);
	}
	/// <summary>
	/// Builds the grid only once; a non-empty arrayDiferencias means it already exists. Pieces fill
	/// the top half of posicionador's scaled box. For example, with height 4, width 8, 2 rows and 5
	/// columns, the rows sit at the top and at the center (deltaY 2), and the columns run edge to
	/// edge in steps of 2. It needs numFilas and ancho of at least 2, because each of them minus
	/// one is used as a divisor.
	/// </summary>
	public virtual void iniciarJuego()
	{
		if (arrayDiferencias.length > 0)
		{
			return;
		}
		int ancho = numDiferencias / (numFilas);
		Vector3 posicionDiferencia = posicionador.transform.position;
		float topPos = posicionador.transform.position.y + posicionador.transform.lossyScale.y / 2;
		float leftPos = posicionador.transform.position.x - posicionador.transform.lossyScale.x / 2;
		float deltaY = posicionador.transform.lossyScale.y / 2 / (numFilas - 1);
		float deltaX = posicionador.transform.lossyScale.x / (ancho - 1);
		GameObject diferenciaObjeto = null;
		JuegoDiferencia diferenciaNueva = null;
		int i;
		for (i = 0; i < numFilas; ++i)
		{
			int j;
			for (j = 0; j < ancho; ++j)
			{
				posicionDiferencia.x = leftPos + deltaX * j;
				posicionDiferencia.y = topPos - deltaY * i;
				diferenciaObjeto = ((GameObject) Instantiate(diferenciaPrefab, posicionDiferencia, Quaternion.identity));
				// Parented to this controller, so the grid moves with it.
				diferenciaObjeto.transform.parent = transform;
				diferenciaObjeto.name = "Diferencia_" + (i + 1) + "-" + (j + 1);
				arrayDiferencias.push(diferenciaObjeto);
				diferenciaNueva = (JuegoDiferencia) diferenciaObjeto.GetComponent("JuegoDiferencia");
				diferenciaNueva.inicializarDiferencia();
			}
		}
	}
	/// <summary>
	/// Starts the target piece's exit animation with no delay; diferenciaActual must already be
	/// set.
	/// </summary>
	public virtual void desaparecerDiferenciaActual()
	{
		diferenciaActual.StartCoroutine_Auto(diferenciaActual.terminarDiferencia(0));
	}
	/// <summary>
	/// Shuffles the grid list, then sends each piece to the position of the piece after it, and the
	/// last piece to the first, so the pieces trade places among the occupied slots. For example,
	/// with pieces shuffled to B, C, A: B moves to C's spot, C to A's, and A to B's.
	/// </summary>
	public virtual void reordenarDiferencias()
	{
		RandomizeArray(arrayDiferencias);
		GameObject diferencia1 = null;
		GameObject diferencia2 = null;
		for (int i = 0; i < arrayDiferencias.length; i++)
		{
			object elemento = arrayDiferencias[i];
			if (!(elemento is GameObject))
			{
				elemento = RuntimeServices.Coerce(elemento, typeof(GameObject));
			}
			diferencia1 = ((GameObject) elemento);
			if ((i + 1) < (arrayDiferencias.length))
			{
				object siguiente = arrayDiferencias[i + 1];
				if (!(siguiente is GameObject))
				{
					siguiente = RuntimeServices.Coerce(siguiente, typeof(GameObject));
				}
				diferencia2 = ((GameObject) siguiente);
			}
			else
			{
				object primero = arrayDiferencias[0];
				if (!(primero is GameObject))
				{
					primero = RuntimeServices.Coerce(primero, typeof(GameObject));
				}
				diferencia2 = ((GameObject) primero);
			}
			// The move lasts kTiempoAnimacionReorden, which nuevaDiferencia waits out; the
			// 60-degree punch on z runs twice as long.
			Hashtable argsMovimiento = new Boo.Lang.Hash();
			argsMovimiento.Add("position", diferencia2.transform.position);
			argsMovimiento.Add("time", kTiempoAnimacionReorden);
			argsMovimiento.Add("easetype", iTween.EaseType.easeInOutSine);
			iTween.MoveTo(diferencia1, argsMovimiento);
			Hashtable argsRotacion = new Boo.Lang.Hash();
			argsRotacion.Add("amount", new Vector3(0, 0, 60));
			argsRotacion.Add("time", (kTiempoAnimacionReorden * 2));
			iTween.PunchRotation(diferencia1, argsRotacion);
		}
	}
	/// <summary>
	/// Draws the next target number and refills the pool when it is empty, so no number repeats
	/// until all have been drawn. The first call creates the target piece; later calls hide it,
	/// wait 0.50 s, reshuffle the grid and wait for the move before showing the new number.
	/// </summary>
	public virtual IEnumerator nuevaDiferencia()
	{
		if (arrayNumeros.length <= 0)
		{
			actualizarArrayNumeros();
		}
		int numeroSeleccionado = RuntimeServices.UnboxInt32(arrayNumeros.Pop());
		GameObject diferenciaObjeto = null;
		if (diferenciaActual != null)
		{
			desaparecerDiferenciaActual();
			yield return new WaitForSeconds(0.50f);
			reordenarDiferencias();
			yield return new WaitForSeconds(kTiempoAnimacionReorden);
		}
		else
		{
			diferenciaObjeto = ((GameObject) Instantiate(diferenciaPrefab, contenedorDiferencia.position, Quaternion.identity));
			diferenciaObjeto.transform.parent = contenedorDiferencia;
			Vector3 posicionLocal = diferenciaObjeto.transform.localPosition;
			posicionLocal.z = -0.2f;
			diferenciaObjeto.transform.localPosition = posicionLocal;
			diferenciaActual = (JuegoDiferencia) diferenciaObjeto.GetComponent("JuegoDiferencia");
			diferenciaActual.inicializarDiferencia();
		}
		// Checked after the waits, because terminarJuego may have run during them and nulled
		// diferenciaActual.
		if (terminandoJuego)
		{
			yield break;
		}
		diferenciaActual.StartCoroutine_Auto(diferenciaActual.iniciarDiferencia(numeroSeleccionado, 0));
		yield return new WaitForSeconds(0.70f);
		// Input opens only after the 0.70 s reveal, so taps during the animation are ignored.
		juegoFinalizado = false;
	}
	/// <summary>
	/// Resets the counters, shuffles a pool and deals it to the grid by index, staggering the
	/// pieces by half of kDelayDiferencias (0, 0.06, 0.12 s and so on). Numbers are dealt only when
	/// no target piece exists. Otherwise the old target is destroyed, and the grid keeps its
	/// numbers and is only reshuffled.
	/// </summary>
	public virtual IEnumerator nuevoJuego()
	{
		juegoFinalizado = true;
		diferenciaTocada = null;
		numDiferenciasEncontradas = 0;
		actualizarArrayNumeros();
		JuegoDiferencia diferenciaNueva = null;
		GameObject diferenciaObjeto = null;
		if (diferenciaActual != null)
		{
			UnityEngine.Object.Destroy(diferenciaActual.gameObject);
			reordenarDiferencias();
		}
		else
		{
			int i = 0;
			while (i < arrayDiferencias.length)
			{
				object elemento = arrayDiferencias[i];
				if (!(elemento is GameObject))
				{
					elemento = RuntimeServices.Coerce(elemento, typeof(GameObject));
				}
				diferenciaObjeto = ((GameObject) elemento);
				diferenciaNueva = (JuegoDiferencia) diferenciaObjeto.GetComponent("JuegoDiferencia");
				// Indexes arrayNumeros by grid position, so the grid must not hold more pieces
				// than numDiferencias.
				diferenciaNueva.StartCoroutine_Auto(diferenciaNueva.iniciarDiferencia(RuntimeServices.UnboxInt32(arrayNumeros[i]), i * kDelayDiferencias / 2));
				i++;
			}
		}
		tiempoInicio = Time.time;
		// A second shuffle makes the order in which targets are drawn independent of how the
		// numbers were dealt to the grid.
		actualizarArrayNumeros();
		yield return new WaitForSeconds(1);
		m_controlador.SendEvent("Juego Comenzado");
	}
	/// <summary>
	/// Entry point for a game: builds the grid if needed, runs nuevoJuego, and clears
	/// terminandoJuego so nuevaDiferencia can show targets again.
	/// </summary>
	public virtual void comenzarJuego()
	{
		Debug.Log("Diferencias: Me han dicho comenzarJuego");
		if (arrayDiferencias.length == 0)
		{
			iniciarJuego();
		}
		StartCoroutine_Auto(nuevoJuego());
		terminandoJuego = false;
	}
	/// <summary>
	/// Plays each grid piece's final animation with delays of 0.12, 0.24, 0.36 s and so on, hides
	/// the target, and after 2.50 s reshuffles the grid.
	/// </summary>
	public virtual IEnumerator animarTodasLasDiferencias()
	{
		int numeroDiferencia = 1;
		JuegoDiferencia diferenciaNueva = null;
		IEnumerator enumerador = UnityRuntimeServices.GetEnumerator(arrayDiferencias);
		while (enumerador.MoveNext())
		{
			object elemento = enumerador.Current;
			if (!(elemento is GameObject))
			{
				elemento = RuntimeServices.Coerce(elemento, typeof(GameObject));
			}
			GameObject child = ((GameObject) elemento);
			diferenciaNueva = (JuegoDiferencia) child.GetComponent("JuegoDiferencia");
			UnityRuntimeServices.Update(enumerador, child);
			diferenciaNueva.StartCoroutine_Auto(diferenciaNueva.animarFinal(kDelayDiferencias * numeroDiferencia++));
		}
		desaparecerDiferenciaActual();
		yield return new WaitForSeconds(2.50f);
		reordenarDiferencias();
	}
	/// <summary>
	/// Grows a pooled marker from zero to full scale over 0.45 s, holds it for 0.20 s and shrinks
	/// it over 0.45 s. At 1.10 s, when the shrink ends, it returns the marker to the AciertosFallos
	/// pool.
	/// </summary>
	public virtual IEnumerator animarAviso(GameObject objetoAviso)
	{
		objetoAviso.transform.localScale = Vector3.zero;
		Hashtable argsAparecer = new Boo.Lang.Hash();
		argsAparecer.Add("scale", Vector3.one);
		argsAparecer.Add("time", k_TiempoAnimacionAviso);
		argsAparecer.Add("delay", 0f);
		argsAparecer.Add("easetype", iTween.EaseType.easeOutBack);
		iTween.ScaleTo(objetoAviso, argsAparecer);
		Hashtable argsDesaparecer = new Boo.Lang.Hash();
		argsDesaparecer.Add("scale", Vector3.zero);
		argsDesaparecer.Add("time", k_TiempoAnimacionAviso);
		argsDesaparecer.Add("delay", (k_TiempoAnimacionAviso + 0.20f));
		argsDesaparecer.Add("easetype", iTween.EaseType.easeInExpo);
		iTween.ScaleTo(objetoAviso, argsDesaparecer);
		yield return new WaitForSeconds((k_TiempoAnimacionAviso * 2 + 0.20f));
		PoolManager.Pools["AciertosFallos"].Despawn(objetoAviso.transform);
	}
	/// <summary>
	/// Casts a ray of up to 100 units from the main camera through the screen point; hits on
	/// anything not named like diferenciaPrefab are ignored.
	/// </summary>
	public virtual void tratarToque(Vector3 pos, int num)
	{
		RaycastHit hit = default(RaycastHit);
		Ray ray = Camera.main.ScreenPointToRay(pos);
		if (UnityEngine.Physics.Raycast(ray, out hit, 100))
		{
			GameObject goHit = hit.transform.gameObject;
			string nombre = goHit.name;
			// Matches the hit name against the start of the prefab name, since clones carry a
			// suffix. A shorter name is kept whole, and so never matches.
			int largoPrefab = diferenciaPrefab.name.Length;
			nombre = nombre.Substring(0, Mathf.Min(nombre.Length, largoPrefab));
			if (nombre != diferenciaPrefab.name)
			{
				return;
			}
			else
			{
				diferenciaTocada = (JuegoDiferencia) goHit.GetComponent("JuegoDiferencia");
				GameObject prefabMensaje = prefabFallo;
				// Compares numbers with the target, so diferenciaActual must exist. A match stops
				// input until the next nuevaDiferencia.
				if (diferenciaTocada.numeroDiferencia == diferenciaActual.numeroDiferencia)
				{
					diferenciaTocada.StartCoroutine_Auto(diferenciaTocada.bienDiferencia(0));
					prefabMensaje = prefabAcierto;
					m_controlador.SendEvent("Correcta Diferencia");
					juegoFinalizado = true;
				}
				else
				{
					diferenciaTocada.StartCoroutine_Auto(diferenciaTocada.malDiferencia(0));
					crono.StartCoroutine_Auto(crono.restarTiempo(kTiempoPorFallo));
					Hashtable argsSonido = new Boo.Lang.Hash();
					argsSonido.Add("audioclip", sonidoFallo);
					// Pitch varies randomly between 0.9 and 1.1, so repeated misses do not sound
					// identical.
					argsSonido.Add("pitch", (1f + UnityEngine.Random.Range(-0.1f, 0.1f)));
					argsSonido.Add("volume", 0.8f);
					iTween.Stab(gameObject, argsSonido);
				}
				// Takes a marker from the AciertosFallos pool at the tapped piece's position;
				// animarAviso later returns it to the pool.
				Transform objAviso = PoolManager.Pools["AciertosFallos"].Spawn(prefabMensaje.transform);
				objAviso.position = goHit.transform.position;
				GameObject objetoAviso = objAviso.gameObject;
				objetoAviso.name = "Aviso_" + goHit.name;
				StartCoroutine_Auto(animarAviso(objetoAviso));
			}
		}
	}
	/// <summary>
	/// Ignores input while juegoFinalizado is set. Each touch that began this frame is handled, and
	/// the mouse is read only when no touches are present, so a touch is not counted again as a
	/// click.
	/// </summary>
	public virtual void Update()
	{
		if (juegoFinalizado)
		{
			return;
		}
		{
			Touch[] toques = UnityEngine.Input.touches;
			int indice = 0;
			int total = toques.Length;
			while ((indice) < (total))
			{
				Touch touch = toques[indice];
				if (touch.phase == TouchPhase.Began)
				{
					tratarToque(touch.position, touch.fingerId);
				}
				indice++;
			}
		}
		if (UnityEngine.Input.touchCount == 0)
		{
			if (Input.GetMouseButtonDown(0))
			{
				tratarToque(Input.mousePosition, kNumToqueMouse);
			}
		}
	}
	/// <summary>
	/// Stops input and tells the FSM to end the game.
	/// </summary>
	public virtual void finalizarJuego()
	{
		juegoFinalizado = true;
		m_controlador.SendEvent("Terminar Juego");
		Debug.Log("Diferencias: Finalizar Juego");
	}
	public virtual void partidaTerminada()
	{
	}
	/// <summary>
	/// Sets terminandoJuego and destroys the grid pieces with delays that grow by half of
	/// kDelayDiferencias each, and the target after 0.50 s. It then empties arrayDiferencias so the
	/// next comenzarJuego rebuilds the grid, and nulls diferenciaActual so the next nuevoJuego
	/// deals fresh numbers.
	/// </summary>
	public virtual void terminarJuego()
	{
		terminandoJuego = true;
		JuegoDiferencia diferenciaNueva = null;
		GameObject diferencia = null;
		for (int i = 0; i < arrayDiferencias.length; i++)
		{
			object elemento = arrayDiferencias[i];
			if (!(elemento is GameObject))
			{
				elemento = RuntimeServices.Coerce(elemento, typeof(GameObject));
			}
			diferencia = ((GameObject) elemento);
			diferenciaNueva = (JuegoDiferencia) diferencia.GetComponent("JuegoDiferencia");
			diferenciaNueva.StartCoroutine_Auto(diferenciaNueva.destruirDiferencia(i * kDelayDiferencias / 2));
		}
		if (diferenciaActual != null)
		{
			diferenciaActual.StartCoroutine_Auto(diferenciaActual.destruirDiferencia(0.50f));
			diferenciaActual = null;
		}
		arrayDiferencias.Clear();
	}
	public virtual void Main()
	{
	}
	public float kTiempoAnimacionReorden = 1.00f;
	public JuegoDiferenciasControlador()
	{
		kTiempoAnimacionReorden = 1.00f;
	}
}
