/*
 * Runs a shape-fitting puzzle. Panels are loaded from Resources in shuffled order. Each panel's
 * child pieces are sorted by height, moved into the positioner area and animated in, and the
 * player drags them back by touch or mouse. Update routes input to tratarToque, tratarMovido and
 * tratarCancelado, which share per-finger slots in tocados, puntosIniciales and posInicial. A
 * piece dragged within kDistanciaAcertada screen pixels of its entry in listaPosicionesOriginales
 * snaps there, and when numPiezasDescolocadas reaches zero a PlayMaker event is sent and
 * siguientePanel swaps panels. Nothing reacts until comenzarJuego clears juegoFinalizado, which
 * Start and finalizarJuego set.
 */
using System;
using System.Collections;

[System.Serializable]
public class JuegoHuecosControlador : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Panels are drawn from the prefabs PanelHuecos1 through PanelHuecosN, N being this value.
	/// </summary>
	public int numeroPaneles = 10;

	[System.NonSerialized]
	private UnityEngine.GameObject panelActual;
	/// <summary>
	/// True once a panel has been animated out during the current game; the next panel then grows
	/// from zero and slides in from z +20 instead of only fading in.
	/// </summary>
	[System.NonSerialized]
	private bool panelAnt;
	[System.NonSerialized]
	private UnityEngine.Transform chicken;
	[System.NonSerialized]
	private UnityEngine.Vector3 offSet;

	public UnityEngine.Transform posicionador;
	public UnityEngine.GameObject[] objetosAIgnorar;
	/// <summary>
	/// Depth given to every target slot, and so to every placed piece.
	/// </summary>
	public float zPosFinalHuecos = -4.0f;
	public string kNombreHuecos = "Hueco";
	
	[System.NonSerialized]
	private UnityEngine.GameObject planoControl;
	[System.NonSerialized]
	private UnityEngine.Collider planoControlCollider;
	[System.NonSerialized]
	private UnityEngine.Vector3 activePoint;
	/// <summary>
	/// Index reserved for the mouse in the per-finger arrays, so a mouse drag keeps its own slot
	/// apart from touch finger ids.
	/// </summary>
	[System.NonSerialized]
	private int kNumToqueMouse = 25;
	/// <summary>
	/// Indexed by finger id or kNumToqueMouse: the piece that pointer is holding, null when it
	/// holds none.
	/// </summary>
	[System.NonSerialized]
	private UnityScript.Lang.Array tocados = new UnityScript.Lang.Array();
	/// <summary>
	/// Last point where that pointer's ray hit the control plane; each drag step moves the piece by
	/// the difference to the new hit.
	/// </summary>
	[System.NonSerialized]
	private UnityScript.Lang.Array puntosIniciales = new UnityScript.Lang.Array();
	/// <summary>
	/// Where the held piece stood when picked up, so a release can send it back there.
	/// </summary>
	[System.NonSerialized]
	private UnityScript.Lang.Array posInicial = new UnityScript.Lang.Array();
	[System.NonSerialized]
	private UnityScript.Lang.Array hijosActual = new UnityScript.Lang.Array();
	
	private int numPanelActual;
	private float kTiempoAparicionPanel = 2.0f;
	private float kDelayPiezas = 0.3f;
	private float kTiempoEscaladoPiezas = 0.15f;
	/// <summary>
	/// Pieces sorted by collider height, largest first, and index-aligned with
	/// listaPosicionesOriginales, so a piece's index is also the index of its target slot.
	/// </summary>
	private UnityScript.Lang.Array listaPiezas;
	private UnityScript.Lang.Array listaPosicionesOriginales;
	/// <summary>
	/// Pieces not yet placed; set to the child count when a panel loads and decremented on each
	/// snap.
	/// </summary>
	private int numPiezasDescolocadas;
	private float startZPaneles;
	
	public UnityEngine.AudioClip sonidoAcierto;
	public UnityEngine.AudioClip sonidoVictoria;
	public UnityEngine.AudioClip sonidoCoger;
	public UnityEngine.AudioClip sonidoFallo;
	
	[System.NonSerialized]
	private UnityScript.Lang.Array arrayNumeros = new UnityScript.Lang.Array();
	
	[System.NonSerialized]
	private PlayMakerFSM m_controlador;
	
	private int kNumPiezas = 5;
	/// <summary>
	/// Pieces rest at 0.6 scale, grow to 0.75 while held, and return to 1 once placed.
	/// </summary>
	private UnityEngine.Vector3 kEscalaPiezas = new UnityEngine.Vector3(0.6f, 0.6f, 1);
	private UnityEngine.Vector3 kEscalaPiezasTocadas = new UnityEngine.Vector3(0.75f, 0.75f, 1);
	public float kTiempoAnimacionLlegada = 1.5f;
	/// <summary>
	/// Measured in screen pixels, because estanColocadosCorrectamente compares projected points.
	/// </summary>
	public float kDistanciaAcertada = 50;
	private float kTiempoPiezasCanceladas = 1.0f;
	
	private bool juegoFinalizado = false;
	private float kTiempoFinalizacion = 0.5f;

	public void Awake()
	{
		// Looks the FSM up by type name on this same object; todasLasPiezasColocadas and
		// finalizarJuego send their events through it.
		m_controlador = (PlayMakerFSM)gameObject.GetComponent("PlayMakerFSM");
		startZPaneles = 0;
	}
		
	public void desactivarPaneles()
		{
		if (panelActual != null)
			{
			panelActual.SetActiveRecursively(false);
			}
		}

	public void Start()
	{
		// Assigning the highest slot grows the UnityScript array to at least kNumToqueMouse + 1
		// entries, so reading tocados for any finger id up to that slot returns null before
		// anything is stored.
		tocados[kNumToqueMouse] = null;
		if (UnityEngine.Input.multiTouchEnabled) UnityEngine.Debug.Log("Multi Touch Enabled");
		desactivarPaneles();
		// Left true so Update and the panel coroutines do nothing until comenzarJuego starts a
		// game.
		juegoFinalizado = true;
		panelAnt = false;
	}

	/// <summary>
	/// Fisher–Yates shuffle in place. The integer Random.Range excludes its upper bound, so r falls
	/// in 0..i. With three items, i=2 picks from 0..2, then i=1 from 0..1.
	/// </summary>
	public static void RandomizeArray (UnityScript.Lang.Array arr)
	{ 
		for (int i = arr.length - 1; i > 0; i--) 
		{ 
			int r = UnityEngine.Random.Range(0,i+1); 
			object tmp = arr[i]; 
			arr[i] = arr[r] ; 
			arr[r] = tmp; 
		} 
	}

	/// <summary>
	/// Fills 0..numeroPaneles-1 and shuffles it, so each panel appears once per cycle before any
	/// repeats.
	/// </summary>
	public void actualizarArrayNumeros()
		{ 
		arrayNumeros = new UnityScript.Lang.Array();
		
		for (int i = 0; i < numeroPaneles; i++) 
			{
			arrayNumeros.Add(i);
			}
		RandomizeArray(arrayNumeros);
	}
	
	public void nuevaListaPaneles()
		{
		numPanelActual = 0;
		//Generar el array inicial de números
		actualizarArrayNumeros();
		UnityEngine.Debug.Log("ArrayNumeros:" + arrayNumeros);
	}

	/// <summary>
	/// Records each piece's position as authored in the prefab, with z forced to zPosFinalHuecos,
	/// as its target slot. It must run after actualizarListaPiezas and before the pieces are moved
	/// into the positioner.
	/// </summary>
	public void actualizarListaPosicionesOriginales()
		{
		listaPosicionesOriginales = new UnityScript.Lang.Array();
		
		UnityEngine.Vector3 pos = new UnityEngine.Vector3();
		
		//Meto las posiciones
		foreach (UnityEngine.Transform bloque in listaPiezas)
			{
			pos = bloque.position;
			pos.z = zPosFinalHuecos;
			listaPosicionesOriginales.Add(pos);
			}
		}

	/// <summary>
	/// Rebuilds listaPiezas by insertion sort on collider bounds height, largest first. Equal
	/// heights go after those already placed, so prefab order breaks ties. Example: heights 2, 3, 1
	/// give [2]; then 3 stops at index 0, giving [3,2]; then 1 passes both, giving [3,2,1].
	/// </summary>
	public void actualizarListaPiezas()
		{
		listaPiezas = new UnityScript.Lang.Array();
		
		numPiezasDescolocadas = 0;
		foreach (UnityEngine.Transform t in panelActual.transform)
			{
			// Every child counts as a piece that has to be placed.
			numPiezasDescolocadas++;
			t.gameObject.active = true;

			// buscar donde insertarlo
			// Ordenado por tamaño de Y (de más grande a más pequeña) el Bounding Extents
			int count = 0;
			foreach (UnityEngine.Transform bloque in listaPiezas)
				{
				if (bloque.gameObject.collider.bounds.size.y >= t.gameObject.collider.bounds.size.y)
					{
					count++;
					}
				else
					{
					break;
					}
				}
			
			// Shifts the tail one slot right, first writing past the end so the array grows by
			// one, then puts t in the gap.
			for (int j = listaPiezas.length; j > count; j--)
				{
				listaPiezas[j] = listaPiezas[j-1];
				}
			listaPiezas[count] = t;
			}
		}
		
	public void recolocarPanelActual()
		{
		// Colocarlos dentro del posicionador
		// Recorremos las piezas y las recolocamos
			
		// recorre de mayor a menor
		actualizarListaPiezas();
		actualizarListaPosicionesOriginales();
		
		// Only a panel with exactly five pieces is laid out; with any other count the pieces keep
		// their prefab positions but are still animated in.
		if (listaPiezas.length != kNumPiezas) return;
				
		// colocar
		float TOP = posicionador.transform.position.y - (posicionador.transform.lossyScale.y/2);
		float DOWN = posicionador.transform.position.y + (posicionador.transform.lossyScale.y/2);
		float RIGHT = posicionador.transform.position.x - (posicionador.transform.lossyScale.x/2);
		float LEFT = posicionador.transform.position.x + (posicionador.transform.lossyScale.x/2);
		float MIDDLE= posicionador.transform.position.y;
		
		float POSZ= posicionador.transform.position.z;
			
		// One sixth of the height. Example: positioner at y 0 with scale y 6 gives TOP -3, DOWN 3
		// and offsetY 1. Pieces 0 and 1 sit on the smaller-x side at y 2 and -0.5, and pieces 2, 3
		// and 4 on the larger-x side at y 2, 0 and -2.
		float offsetY = (posicionador.transform.lossyScale.y/3)/2;
		
		UnityEngine.Transform t;
		
		t = (UnityEngine.Transform)listaPiezas[0];
		t.position = new UnityEngine.Vector3(RIGHT, DOWN - (offsetY*1), POSZ);
		
		t = (UnityEngine.Transform)listaPiezas[1];
		t.position = new UnityEngine.Vector3(RIGHT, MIDDLE - offsetY/2, POSZ);

		t = (UnityEngine.Transform)listaPiezas[2];
		t.position = new UnityEngine.Vector3(LEFT, DOWN - offsetY, POSZ);
		
		t = (UnityEngine.Transform)listaPiezas[3];
		t.position = new UnityEngine.Vector3(LEFT, MIDDLE, POSZ);

		t = (UnityEngine.Transform)listaPiezas[4];
		t.position = new UnityEngine.Vector3(LEFT, TOP + offsetY, POSZ);
		}
	
	
	/// <summary>
	/// Each piece starts at zero scale on the Default layer, then fades in while growing to
	/// kEscalaPiezas. Delays step by kDelayPiezas starting at one step, so with the defaults the
	/// pieces begin at 0.3, 0.6 … 1.5 s, and each animates for 1.4 s.
	/// </summary>
	public void aparecerPiezasPanelActual()
		{
		int delayPieza = 1;
		
		foreach (UnityEngine.Transform bloque in listaPiezas)
			{
			bloque.gameObject.active = true;
			
			bloque.gameObject.layer = 0;
			
			UnityEngine.Vector3 destino = new UnityEngine.Vector3(0, 0, 0);
			bloque.localScale = destino;
			
			FadeSpriteAlpha.Do((SpriteRoot)bloque.gameObject.GetComponent("SpriteRoot"), EZAnimation.ANIM_MODE.To, new UnityEngine.Color(0,0,0,0), new UnityEngine.Color(1,1,1,1), EZAnimation.sinusInOut, kTiempoAparicionPanel - (2*kDelayPiezas), delayPieza * kDelayPiezas, null, null);
			iTween.ScaleTo(bloque.gameObject, iTween.Hash("scale", kEscalaPiezas, "time", kTiempoAparicionPanel - (2*kDelayPiezas), "easetype", iTween.EaseType.easeInOutSine, "delay", delayPieza++ * kDelayPiezas));
			}
		}
	
	/// <summary>
	/// Slides the panel toward z -20 and destroys it halfway through that two-second move, then
	/// loads the next panel. Setting panelAnt makes that panel arrive from the opposite direction.
	/// </summary>
	public IEnumerator desaparecerPanelActual()
		{
		if (juegoFinalizado) yield break;
		iTween.MoveTo(panelActual, iTween.Hash("z", -20, "time", kTiempoAparicionPanel, "easetype", iTween.EaseType.easeInOutSine));
		panelAnt = true;
		yield return new UnityEngine.WaitForSeconds (kTiempoAparicionPanel / 2);
		UnityEngine.Object.Destroy(panelActual);
		StartCoroutine(aparecerSiguientePanel());
		}
	
	public IEnumerator aparecerSiguientePanel()
		{
		if (juegoFinalizado) yield break;
		// Waiting for the unload lets the destroyed panel's assets be released before the next
		// prefab is loaded.
		yield return UnityEngine.Resources.UnloadUnusedAssets();
		// Once the shuffled list is used up, a new shuffle starts, which also resets
		// numPanelActual to 0.
		if (numPanelActual >= numeroPaneles) nuevaListaPaneles();

		int numSiguientePanel = (int)arrayNumeros[numPanelActual++];
		// Prefab names are one-based: a drawn value of 4 loads Prefabs/Huecos/PanelHuecos5.
		numSiguientePanel++;

		UnityEngine.Debug.Log("PanelHuecos" + numSiguientePanel);
		panelActual = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Huecos/PanelHuecos" + numSiguientePanel, typeof(UnityEngine.GameObject)));
		panelActual.active = true;
		panelActual.transform.parent = transform;
		
		// lo colocamos en el centro con respecto a su padre
		float posZ = startZPaneles;
		UnityEngine.Vector3 pos = panelActual.transform.localPosition;
		pos.z = posZ;
		panelActual.transform.localPosition = pos;
		
		// Recoloca las piezas en el array
		recolocarPanelActual();

		// Aparecer las piezas
		aparecerPiezasPanelActual();
				
		// PANEL
		FadeSpriteAlpha.Do((SpriteRoot)panelActual.GetComponent("SpriteRoot"), EZAnimation.ANIM_MODE.To, new UnityEngine.Color(0,0,0,0), new UnityEngine.Color(1,1,1,1), EZAnimation.sinusInOut, kTiempoAparicionPanel + 0.1f, 0, null, null);
		
		// The first panel of a game only fades in. Later panels also grow from zero to their
		// prefab scale in half a second and arrive from z +20 over two seconds.
		if (panelAnt)
			{
			UnityEngine.Vector3 antSize = panelActual.transform.localScale;
			panelActual.transform.localScale = UnityEngine.Vector3.zero;
			iTween.ScaleTo(panelActual, antSize, kTiempoAparicionPanel / 4);
			iTween.MoveFrom(panelActual, iTween.Hash("z", 20, "time", kTiempoAparicionPanel, "easetype", iTween.EaseType.easeInOutSine));
			}
		// Termina las piezas
		}
		
	public void juegoTerminado()
		{
		UnityEngine.Debug.Log("Juego TERMINADO");
		numPanelActual = 0;
		}
		
	/// <summary>
	/// With no panel shown, as right after comenzarJuego, it waits 2.1 s and loads one. Otherwise
	/// the current panel is animated out first, and that path loads the next panel.
	/// </summary>
	public IEnumerator siguientePanel()
		{
		if (juegoFinalizado) yield break;
		if (panelActual == null)
			{
			yield return new UnityEngine.WaitForSeconds (2.1f);
			StartCoroutine(aparecerSiguientePanel());
			}
		else
			{			
			StartCoroutine(desaparecerPanelActual());
			}
		}
		
	public void iniciarJuego()
	{
		UnityEngine.Debug.Log("Iniciamos Huecos");
	}
	
	public void comenzarPartida()
	{
		UnityEngine.Debug.Log("Comenzamos Huecos");
		comenzarJuego();
	}
	
	/// <summary>
	/// The previous panel is only deactivated; clearing the reference is what sends siguientePanel
	/// down the wait-and-load path.
	/// </summary>
	public void comenzarJuego()
	{
		juegoFinalizado = false;
		panelAnt = false;
		desactivarPaneles();
		nuevaListaPaneles();
		panelActual = null;
		StartCoroutine(siguientePanel());
	}

	/// <summary>
	/// Gives each piece a short z punch, staggered by kDelayPiezas like the entry animation.
	/// </summary>
	public void animarTodosLosHijos()
		{
		int delayAnim = 1;
		foreach (UnityEngine.Transform t in listaPiezas)
			{
			iTween.PunchPosition(t.gameObject, iTween.Hash("z", -2, "time", kTiempoAparicionPanel * 2, "easetype", iTween.EaseType.easeInOutSine, "delay", delayAnim++ * kDelayPiezas));
			}
		}
		
		
	/// <summary>
	/// The event and the victory sound go out before the juegoFinalizado check. The check is
	/// repeated after the two-second wait, since the game may have ended meanwhile.
	/// </summary>
	public IEnumerator todasLasPiezasColocadas()
		{
		m_controlador.SendEvent("Puzzle Completado");
		iTween.Stab(gameObject,iTween.Hash("audioclip",sonidoVictoria,"volume",0.9f,"pitch",1.0f));

		if (juegoFinalizado) yield break;
		animarTodosLosHijos();
		yield return new UnityEngine.WaitForSeconds (2);
		if (juegoFinalizado) yield break;
		StartCoroutine(siguientePanel());
		}
	
	/// <summary>
	/// Builds the drag plane: a flat 100 by 100 cube parented to this object on layer 25, with its
	/// renderer removed so only the collider is left. Its x and y come from the world placement,
	/// then its local z is overridden to -0.8.
	/// </summary>
	public void crearPlanoControl()
		{
		planoControl = UnityEngine.GameObject.CreatePrimitive(UnityEngine.PrimitiveType.Cube);
		planoControl.name = "planoControl";
		planoControl.transform.parent = transform;
		planoControl.transform.rotation = transform.rotation;
		planoControl.transform.localScale = new UnityEngine.Vector3(100,100,0.0001f);
		planoControl.transform.position = transform.position + (transform.forward * ((transform.localScale.z / 2) + 0.0004f));
		UnityEngine.Vector3 pos = planoControl.transform.localPosition;
		pos.z = -0.8f;
		planoControl.transform.localPosition = pos;
		
		planoControl.layer = 25;
		planoControlCollider = planoControl.collider;
		
		UnityEngine.Object.Destroy(planoControl.GetComponent("MeshRenderer"));
		}
	

	/// <summary>
	/// On press, picks the piece under the pointer within 100 units for slot num, unless that slot
	/// already holds one.
	/// </summary>
	public void tratarToque(UnityEngine.Vector3 pos, int num)
		{
		UnityEngine.Transform t = (UnityEngine.Transform)tocados[num];
		if (t != null) return;
		
		UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
		UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(pos);
		
		if (UnityEngine.Physics.Raycast(ray, out hit, 100))
			{
			UnityEngine.GameObject objetoTocado = hit.transform.gameObject;
			string nombre = objetoTocado.name;
			// Only objects whose name starts with kNombreHuecos are draggable. The panel and the
			// control plane are rejected here, a shorter name kept whole.
			nombre = nombre.Substring(0, UnityEngine.Mathf.Min(nombre.Length, kNombreHuecos.Length));
			if (nombre != kNombreHuecos) return;
			
			// Pieces that are still tweening (growing in, snapping or returning) cannot be
			// grabbed.
			if (iTween.Count(objetoTocado) > 0) return;
			
			tocados[num] =  hit.transform;
			// Putting the held piece on Ignore Raycast keeps another finger's raycast from
			// selecting it too.
			hit.transform.gameObject.layer = UnityEngine.LayerMask.NameToLayer("Ignore Raycast");
			
			iTween.Stab(this.gameObject,iTween.Hash("audioclip",sonidoCoger,"pitch",1.0f + UnityEngine.Random.Range(-0.12f,0.12f),"volume",0.9f));
			
			iTween.ScaleTo(hit.transform.gameObject, iTween.Hash("scale", kEscalaPiezasTocadas, "time", kTiempoEscaladoPiezas, "easetype", iTween.EaseType.easeOutBack));

			// Calcular el punto
			posInicial[num] = hit.transform.position;
			// This plane hit is the reference for relative dragging; the range is twice the
			// camera-to-plane distance. From here on, hit describes the plane, not the piece.
			if (planoControlCollider.Raycast(UnityEngine.Camera.main.ScreenPointToRay(pos), out hit, UnityEngine.Vector3.Distance(UnityEngine.Camera.main.transform.position, planoControl.transform.position)*2))
				{
				puntosIniciales[num] = hit.point;
				}
			}
		}
		
	/// <summary>
	/// Moves the held piece by how far the pointer's plane hit moved since the last call. The tween
	/// time is kTiempoAnimacionLlegada times the smoothed frame time, about 0.025 s at 60 fps, so
	/// the piece trails the pointer slightly. Placement is checked on every move, so a piece snaps
	/// as soon as it gets close enough, while still held.
	/// </summary>
	public void tratarMovido(UnityEngine.Vector3 pos, int num)
		{
		UnityEngine.Transform t = (UnityEngine.Transform)tocados[num];
		if (t == null) return;
		
		UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
		if (planoControlCollider.Raycast(UnityEngine.Camera.main.ScreenPointToRay(pos), out hit, UnityEngine.Vector3.Distance(UnityEngine.Camera.main.transform.position, planoControl.transform.position)*2))
			{
				UnityEngine.Vector3 pStart = (UnityEngine.Vector3)puntosIniciales[num];
				UnityEngine.Vector3 vector = hit.point - pStart;

			// que vaya hacia él
			iTween.MoveUpdate(t.gameObject, iTween.Hash("position", t.position + vector,  "time", kTiempoAnimacionLlegada * UnityEngine.Time.smoothDeltaTime,"easetype",iTween.EaseType.easeOutQuart));
			
			// actualiza el punto
			puntosIniciales[num] = hit.point;
			}
		
		// compruebo posiciones
		StartCoroutine(comprobarColocacionCorrecta(t.gameObject, num));	
		}


	/// <summary>
	/// On a match the slot is freed, so later moves and the release from that pointer are ignored.
	/// The piece stays on Ignore Raycast and cannot be picked up again.
	/// </summary>
	public IEnumerator comprobarColocacionCorrecta(UnityEngine.GameObject objetoTocado, int num)
		{
		if (objetoTocado == null) yield break;
		int estanColocados = estanColocadosCorrectamente(objetoTocado);
		if (estanColocados >= 0)
			{
			// para de moverse
			puntosIniciales[num] = null;
			tocados[num] = null;
			
			// Pitch rises as pieces are placed: with five left it is 1.35 - 0.6 = 0.75, and with
			// one left it is 1.23.
			iTween.Stab(gameObject,iTween.Hash("audioclip",sonidoAcierto,"pitch",1.35f - (numPiezasDescolocadas * 0.12f),"volume",0.9f));
			
			// llama a la función que mueve la pieza a su sitio
			
			colocarPiezaEnSuSitio(objetoTocado, estanColocados, 1, 0);			
			numPiezasDescolocadas--;
			// The wait lets the last one-second snap finish before the completion animation.
			if (numPiezasDescolocadas <= 0)
				{
				// Siguiente nivel
				yield return new UnityEngine.WaitForSeconds (kTiempoPiezasCanceladas + 0.1f);
				StartCoroutine(todasLasPiezasColocadas());
				}
			}
		}

	/// <summary>
	/// Finds the piece's index in listaPiezas and compares the piece's projected screen position
	/// with its projected target, ignoring depth. Returns that index when the distance is under
	/// kDistanciaAcertada pixels, otherwise -1.
	/// </summary>
	public int estanColocadosCorrectamente(UnityEngine.GameObject objeto)
		{
		// obtener el número del array y comprobar que es el mismo (true / false)
		int count = 0;
		int numEncontrado = -1;
		foreach (UnityEngine.Transform bloque in listaPiezas)
			{
			if (bloque.gameObject == objeto)
				{
				// encontrado
				break;
				}
			count++;
			}
		
		UnityEngine.Vector3 posic = (UnityEngine.Vector3)listaPosicionesOriginales[count];
		
		// comprobar la distancia puede hacerse en coordenadas screen o en world
		UnityEngine.Vector3 vOriginal = UnityEngine.Camera.mainCamera.WorldToScreenPoint(posic);
		UnityEngine.Vector3 vActual = UnityEngine.Camera.mainCamera.WorldToScreenPoint(objeto.transform.position);
		vOriginal.z = vActual.z = 0;
		float distancia = UnityEngine.Vector3.Distance(vOriginal, vActual);
		
		if (distancia <kDistanciaAcertada)
			{
			numEncontrado = count;
			}

		return numEncontrado;
		}
	
	/// <summary>
	/// Stops any running tween first, including the drag MoveUpdate, so it cannot pull against the
	/// snap. With tiempo 1 the move takes kTiempoPiezasCanceladas (1 s), and the scale back to one
	/// takes 0.3 s.
	/// </summary>
	public void colocarPiezaEnSuSitio(UnityEngine.GameObject objeto, int posArray, int tiempo, float delayColocacion)
		{
		// movemos la pieza a su sitio
		iTween.Stop(objeto);
		iTween.MoveTo(objeto, iTween.Hash("position", listaPosicionesOriginales[posArray] , "time", kTiempoPiezasCanceladas * tiempo, "easetype", iTween.EaseType.easeOutQuart, "delay", delayColocacion));
		iTween.ScaleTo(objeto, iTween.Hash("scale", UnityEngine.Vector3.one , "time", kTiempoEscaladoPiezas *2* tiempo, "easetype", iTween.EaseType.easeOutBack, "delay", delayColocacion));
		}
		
		
	/// <summary>
	/// On release of a piece that has not snapped, sends it back to where it was picked up, not to
	/// its target slot. The move takes kTiempoPiezasCanceladas × (0.15 + distance / 8), so a piece
	/// dragged 4 units returns in 0.65 s. Resetting the Default layer makes it pickable again.
	/// </summary>
	public void tratarCancelado(UnityEngine.Vector3 pos, int num)
		{
		UnityEngine.Transform t = (UnityEngine.Transform)tocados[num];
		if (t == null) return;
		UnityEngine.GameObject objetoTocado = t.gameObject;
		
		// el tiempo dependerá de la distancia a su sitio
		float tiempo = kTiempoEscaladoPiezas + (UnityEngine.Vector3.Distance(objetoTocado.transform.position, (UnityEngine.Vector3)posInicial[num]) / 8);

		
		puntosIniciales[num] = null;
		tocados[num] = null;
		
		iTween.Stab(this.gameObject,iTween.Hash("audioclip",sonidoFallo,"pitch",1.0f  + UnityEngine.Random.Range(-0.12f,0.12f),"volume",0.9f));
		
		// vuelve a su posición
		iTween.MoveTo(objetoTocado, iTween.Hash("position", posInicial[num] , "time", kTiempoPiezasCanceladas * tiempo, "easetype", iTween.EaseType.easeOutQuart));
		
		iTween.ScaleTo(objetoTocado, iTween.Hash("scale", kEscalaPiezas , "time", kTiempoEscaladoPiezas, "easetype", iTween.EaseType.easeOutSine));
		
		t.gameObject.layer = UnityEngine.LayerMask.NameToLayer("Default");
		}
	
	/// <summary>
	/// The drag plane is created on the first frame of a game, and that frame handles no input.
	/// Touch phases other than Began, Moved, Ended and Canceled are ignored.
	/// </summary>
	public void Update()
	{
		if (juegoFinalizado) return;
		// para Touch
		if (planoControl == null) crearPlanoControl();
		else
			{
			foreach (UnityEngine.Touch touch in UnityEngine.Input.touches)
				{
				if (touch.phase == UnityEngine.TouchPhase.Began) // ha tocado la pantalla en este frame
					{
					tratarToque(touch.position, touch.fingerId);
					}
				else if (touch.phase == UnityEngine.TouchPhase.Moved) // se está moviendo
					{
					tratarMovido(touch.position, touch.fingerId);
					}
				else if (touch.phase == UnityEngine.TouchPhase.Ended || touch.phase == UnityEngine.TouchPhase.Canceled) // se ha soltado
					{
					tratarCancelado(touch.position, touch.fingerId);
					}
				}
			
			// Para editor
			if (UnityEngine.Input.touchCount == 0)
				{
				if (UnityEngine.Input.GetMouseButtonDown(0)) // ha tocado la pantalla en este frame
					{
					tratarToque(UnityEngine.Input.mousePosition, kNumToqueMouse);
					}
				else if (UnityEngine.Input.GetMouseButtonUp(0)) // se ha soltado
					{
					tratarCancelado(UnityEngine.Input.mousePosition, kNumToqueMouse);
					}
				else if (tocados[kNumToqueMouse] !=null ) // se está moviendo
					{
					tratarMovido(UnityEngine.Input.mousePosition, kNumToqueMouse);
					}
				}
			}
	}
	
	/// <summary>
	/// Destroys whatever panelActual refers to when the delay ends.
	/// </summary>
	public IEnumerator DestruirPanelActual(float delay)
		{
		yield return new UnityEngine.WaitForSeconds (delay);
		UnityEngine.Object.Destroy(panelActual); 
		}

	/// <summary>
	/// Setting juegoFinalizado first stops Update and makes pending panel coroutines exit at their
	/// next check. The panel and its pieces fade to transparent over kTiempoFinalizacion, and the
	/// panel is destroyed once that time has passed.
	/// </summary>
	public void finalizarJuego()
		{
		UnityEngine.Debug.Log("FIN");
		
		juegoFinalizado = true;
		
		// hacer mas fea la animacion de la pieza
		if (panelActual != null)
			{
			iTween.Stop(panelActual);
			iTween.FadeTo(panelActual, 0.0f, kTiempoFinalizacion);
			foreach (UnityEngine.Transform t in panelActual.transform)
				{
				iTween.Stop(t.gameObject);
				FadeSpriteAlpha.Do((SpriteRoot)t.GetComponent("SpriteRoot"), EZAnimation.ANIM_MODE.To, new UnityEngine.Color(0,0,0,0), EZAnimation.sinusInOut, kTiempoFinalizacion, 0, null, null);
				}
			FadeSpriteAlpha.Do((SpriteRoot)panelActual.GetComponent("SpriteRoot"), EZAnimation.ANIM_MODE.To, new UnityEngine.Color(0,0,0,0), EZAnimation.sinusInOut, kTiempoFinalizacion, 0, null, null);
			}
		
		m_controlador.SendEvent("Terminar Juego");
		StartCoroutine(DestruirPanelActual(kTiempoFinalizacion));
		}
}
