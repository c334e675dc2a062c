/*
 * Moves a falling piece in whole grid steps and keeps a translucent ghost showing where it would
 * land. Each move or rotation first puts the transform at the trial spot and tests it with
 * comprobarPosicionValida. The transform is then restored, and iTween animates toward the accepted
 * target. posicionDestinoActual and rotacionDestinoActual hold that target, so inputs made during
 * a tween chain from the target rather than from the in-between position; movimientoTerminado
 * resets them when a tween ends. Ghosts are cached per piece type in a static table shared by all
 * pieces. Outcomes go to the object's PlayMaker FSM as events.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PiezaScript : MonoBehaviour
{
	public PiezaScript()
	{
		// kMaxIntentos caps the ghost's downward search at 100 rows; each move tween lasts 0.07 s.
		kMaxIntentos = 100;
		kTiempoMovimientos = 0.07f;
		kEasingMovimientos = iTween.EaseType.easeOutSine;
	}

	[NonSerialized]
	private static Hashtable arrayFantasmas = new Hashtable();

	/// <summary>
	/// Hides every cached ghost. The null test skips entries whose objects Unity has already
	/// destroyed.
	/// </summary>
	public static void inicializar()
	{
		foreach (DictionaryEntry entrada in arrayFantasmas)
		{
			GameObject fantasmaGuardado = (GameObject)entrada.Value;
			if (fantasmaGuardado != null)
			{
				fantasmaGuardado.SetActiveRecursively(false);
			}
		}
	}

	public void Start()
	{
		// An FSM component must exist on this object: MoverAbajo and piezaColocada send their
		// events through it.
		m_controlador = (PlayMakerFSM)gameObject.GetComponent("PlayMakerFSM");
		fantasma = null;
		movimientoActual = Vector3.zero;
		posicionDestinoActual = transform.position;
		rotacionDestinoActual = transform.rotation.eulerAngles.z;
	}

	/// <summary>
	/// Start runs once per object, so a pooled piece reused for a new drop relies on this reset,
	/// reached through establecerTipo.
	/// </summary>
	public void iniciarDeNuevo()
	{
		fantasma = null;
		movimientoActual = Vector3.zero;
		posicionDestinoActual = transform.position;
		rotacionDestinoActual = transform.rotation.eulerAngles.z;
		numAbajos = 0;
	}

	public void crearFantasma()
	{
		// A ghost destroyed with its board, as by a level load, is made again.
		if (arrayFantasmas.ContainsKey(tipoPieza) && (GameObject)arrayFantasmas[tipoPieza] != null)
		{
			fantasma = (GameObject)arrayFantasmas[tipoPieza];
			fantasma.SetActiveRecursively(true);
		}
		else
		{
			// Builds the ghost from copies of every child part. Each copy is faded to half alpha
			// and shown with the frame for tipoPieza. Its collider, FSM and PartePiezaScript are
			// removed, so the ghost neither blocks linecasts nor reacts.
			fantasma = new GameObject("Fantasma-" + name);
			foreach (Transform parte in transform)
			{
				GameObject copia = (GameObject)Instantiate(parte.gameObject);
				FadeSpriteAlpha.Do((SpriteRoot)copia.GetComponent("SpriteRoot"), EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 0.5f), new EZAnimation.Interpolator(EZAnimation.expInOut), 0f, 0f, null, null);
				CambiaAnimSprite animSprite = (CambiaAnimSprite)copia.GetComponent("CambiaAnimSprite");
				animSprite.cambiarFrame(tipoPieza);
				copia.transform.parent = fantasma.transform;
				copia.transform.localPosition = parte.localPosition;
				copia.transform.localRotation = parte.localRotation;
				Destroy(copia.collider);
				Destroy(copia.GetComponent("PlayMakerFSM"), 0.01f);
				Destroy(copia.GetComponent("PartePiezaScript"));
			}
			arrayFantasmas[tipoPieza] = fantasma;
		}
		fantasma.transform.parent = transform.parent;
		fantasma.transform.position = transform.position;
		fantasma.transform.rotation = transform.rotation;
		// A new or reused ghost is parked at y = 1000 until ActualizarFantasma places it.
		Vector3 posicionOculta = fantasma.transform.position;
		posicionOculta.y = 1000f;
		fantasma.transform.position = posicionOculta;
	}

	/// <summary>
	/// Searches for the lowest free spot below the move target at the target rotation, then puts
	/// the transform back exactly as it was. The first test is at the current position; each later
	/// test is one more row below the target. Example: current equals the target at y = 10, and y =
	/// 6 is blocked. The tests run 10, 9, 8, 7, 6; the loop stops at 6, one step is undone, and the
	/// ghost sits at y = 7.
	/// </summary>
	public void ActualizarFantasma()
	{
		if (fantasma == null)
		{
			crearFantasma();
		}
		Vector3 paso = new Vector3(0f, -1f, 0f);
		Vector3 desplazamiento = posicionDestinoActual - transform.position;
		Vector3 posicionInicial = transform.position;
		int intentos = kMaxIntentos;
		Vector3 rotacionInicial = transform.eulerAngles;
		Vector3 angulos = transform.eulerAngles;
		angulos.z = rotacionDestinoActual;
		transform.eulerAngles = angulos;
		while ((intentos != 0) && comprobarPosicionValida())
		{
			desplazamiento = desplazamiento + paso;
			transform.position = posicionInicial + desplazamiento;
			intentos--;
		}
		transform.position = posicionInicial;
		Quaternion rotacion = transform.rotation;
		rotacion.eulerAngles = rotacionInicial;
		transform.rotation = rotacion;
		desplazamiento = desplazamiento - paso;
		fantasma.transform.position = posicionInicial + desplazamiento;
		fantasma.transform.rotation = transform.rotation;
		Vector3 angulosFantasma = fantasma.transform.eulerAngles;
		angulosFantasma.z = rotacionDestinoActual;
		fantasma.transform.eulerAngles = angulosFantasma;
		// The count is unchanged only when the very first test failed, meaning the piece already
		// collides where it stands. MoverAbajo then either moves it or reports through the FSM.
		if (intentos >= kMaxIntentos)
		{
			Debug.Log("No bajamos fantasma");
			MoverAbajo();
		}
	}

	public void piezaColocada()
	{
		m_controlador.SendEvent("Colocada Pieza");
	}

	/// <summary>
	/// Requires fantasma to be set, as ActualizarFantasma does. The piece tweens to the ghost at
	/// speed 50 and sends "Colocada Pieza" on arrival. The ghost is parked, deactivated and dropped
	/// from fantasma, but it stays in the cache for reuse.
	/// </summary>
	public void BajarDeGolpe()
	{
		Hashtable parametros = new Hashtable();
		// The target is read before the ghost is moved away below.
		parametros.Add("position", fantasma.transform.position);
		parametros.Add("speed", 50);
		parametros.Add("easetype", iTween.EaseType.easeOutQuint);
		parametros.Add("space", "world");
		parametros.Add("oncomplete", "piezaColocada");
		parametros.Add("oncompletetarget", gameObject);
		iTween.MoveTo(gameObject, parametros);
		Vector3 posicionOculta = fantasma.transform.position;
		posicionOculta.x = 1000f;
		fantasma.transform.position = posicionOculta;
		fantasma.SetActiveRecursively(false);
		fantasma = null;
		iTween.Stab(gameObject, iTween.Hash("audioclip", sonidoBajar, "pitch", 0.8f + numAbajos * 0.04f, "volume", 0.9f));
	}

	/// <summary>
	/// Each child part casts a line along z, from 2 units in front to 2 behind its own position.
	/// Any hit counts as a collision unless the hit collider's parent has this piece's name. A
	/// piece with no children makes no casts and is reported valid.
	/// </summary>
	public bool comprobarPosicionValida()
	{
		bool colision = false;
		RaycastHit impacto;
		// Layer 25 is never tested: the piece's own parts sit there during the check, so only other
		// pieces' parts are hit.
		int mascaraCapas = ~(1 << 25);
		int capaPartes = 0;
		foreach (Transform parte in transform)
		{
			capaPartes = parte.gameObject.layer;
			parte.gameObject.layer = 25;
		}
		foreach (Transform parte in transform)
		{
			Vector3 inicio = parte.position;
			Vector3 fin = parte.position;
			inicio.z = inicio.z - 2f;
			fin.z = fin.z + 2f;
			Debug.DrawLine(inicio, fin, Color.green, 0.4f);
			if (Physics.Linecast(inicio, fin, out impacto, mascaraCapas) && (impacto.collider.transform.parent == null || (transform.name != impacto.collider.transform.parent.name)))
			{
				colision = true;
			}
		}
		foreach (Transform parte in transform)
		{
			// capaPartes ends holding the last child's layer, and every part is given that layer
			// back.
			parte.gameObject.layer = capaPartes;
		}
		return !colision;
	}

	/// <summary>
	/// This tween callback snaps both targets to where the piece actually ended up.
	/// </summary>
	public void movimientoTerminado()
	{
		movimientoActual = Vector3.zero;
		posicionDestinoActual = transform.position;
		rotacionDestinoActual = transform.rotation.eulerAngles.z;
	}

	public void MoverAbajo()
	{
		Vector3 paso = new Vector3(0f, -1f, 0f);
		transform.position = posicionDestinoActual + paso;
		if (comprobarPosicionValida())
		{
			posicionDestinoActual = transform.position;
			// This puts the transform back at the previous target, not wherever a running tween
			// had it, so the new tween starts from there.
			transform.position = transform.position - paso;
			Hashtable parametros = new Hashtable();
			parametros.Add("position", posicionDestinoActual);
			parametros.Add("time", kTiempoMovimientos);
			parametros.Add("easetype", kEasingMovimientos);
			parametros.Add("space", "world");
			parametros.Add("oncomplete", "movimientoTerminado");
			parametros.Add("oncompletetarget", gameObject);
			iTween.MoveTo(gameObject, parametros);
			movimientoActual = paso;
			numAbajos = numAbajos + 1;
			// Pitch rises 0.04 per step taken; after 5 downward steps it reaches 1.0.
			iTween.Stab(gameObject, iTween.Hash("audioclip", sonidoMover, "pitch", 0.8f + numAbajos * 0.04f, "volume", 0.9f));
		}
		else
		{
			transform.position = transform.position - paso;
			iTween.Stab(gameObject, iTween.Hash("audioclip", sonidoMover, "pitch", 0.8f + numAbajos * 0.04f, "volume", 1f));
			// A piece that has already moved down lands when blocked; one blocked before any
			// downward step reports "Posicion No Valida".
			if (numAbajos > 0)
			{
				m_controlador.SendEvent("Colocada Pieza");
			}
			else
			{
				m_controlador.SendEvent("Posicion No Valida");
			}
		}
	}

	public void MoverLadoIzquierda()
	{
		Vector3 paso = new Vector3(-1f, 0f, 0f);
		transform.position = posicionDestinoActual + paso;
		if (comprobarPosicionValida())
		{
			posicionDestinoActual = transform.position;
			transform.position = transform.position - paso;
			Hashtable parametros = new Hashtable();
			parametros.Add("position", posicionDestinoActual);
			parametros.Add("time", kTiempoMovimientos);
			parametros.Add("easetype", kEasingMovimientos);
			parametros.Add("space", "world");
			parametros.Add("oncomplete", "movimientoTerminado");
			parametros.Add("oncompletetarget", gameObject);
			iTween.MoveTo(gameObject, parametros);
			movimientoActual = paso;
			// Here x is the position just restored, the previous target. At x = 5 with no downward
			// steps the pitch is 0.8 + 0.2 = 1.0.
			iTween.Stab(gameObject, iTween.Hash("audioclip", sonidoMover, "pitch", 0.8f + transform.position.x * 0.04f + numAbajos * 0.04f, "volume", 0.9f));
		}
		else
		{
			// A blocked sideways move only restores the transform: no sound, no event.
			transform.position = transform.position - paso;
		}
	}

	public void MoverLadoDerecha()
	{
		Vector3 paso = new Vector3(1f, 0f, 0f);
		transform.position = posicionDestinoActual + paso;
		if (comprobarPosicionValida())
		{
			posicionDestinoActual = transform.position;
			transform.position = transform.position - paso;
			Hashtable parametros = new Hashtable();
			parametros.Add("position", posicionDestinoActual);
			parametros.Add("time", kTiempoMovimientos);
			parametros.Add("easetype", kEasingMovimientos);
			parametros.Add("space", "world");
			parametros.Add("oncomplete", "movimientoTerminado");
			parametros.Add("oncompletetarget", gameObject);
			iTween.MoveTo(gameObject, parametros);
			movimientoActual = paso;
			iTween.Stab(gameObject, iTween.Hash("audioclip", sonidoMover, "pitch", 0.8f + transform.position.x * 0.04f + numAbajos * 0.04f, "volume", 0.9f));
		}
		else
		{
			transform.position = transform.position - paso;
		}
	}

	/// <summary>
	/// The transform is set to the target angle first, so the 90° trial is measured from where the
	/// piece is heading. Angles cycle 0, 90, 180, 270, then 0, because 270 + 90 = 360 fails the 360
	/// limit once 5 is added. The pitch is 0.8 plus 0.1 per quarter turn, reaching 1.1 at 270.
	/// </summary>
	public void Rotar()
	{
		float rotacionNueva = rotacionDestinoActual;
		Quaternion rotacion = transform.rotation;
		Vector3 angulos = rotacion.eulerAngles;
		angulos.z = rotacionDestinoActual;
		rotacion.eulerAngles = angulos;
		transform.rotation = rotacion;
		rotacionNueva = rotacionNueva + 90;
		transform.Rotate(0f, 0f, 90f);
		if (comprobarPosicionValida())
		{
			transform.Rotate(0f, 0f, -90f);
			if (!(rotacionNueva + 5 <= 360))
			{
				rotacionNueva = 0;
			}
			Hashtable parametros = new Hashtable();
			parametros.Add("z", rotacionNueva);
			parametros.Add("time", kTiempoMovimientos);
			parametros.Add("easetype", kEasingMovimientos);
			parametros.Add("oncomplete", "movimientoTerminado");
			parametros.Add("oncompletetarget", gameObject);
			iTween.RotateTo(gameObject, parametros);
			rotacionDestinoActual = rotacionNueva;
			iTween.Stab(gameObject, iTween.Hash("audioclip", sonidoRotar, "pitch", 0.8f + rotacionDestinoActual / 90 * 0.1f, "volume", 0.9f));
		}
		else
		{
			transform.Rotate(0f, 0f, -90f);
			// A blocked rotation plays its clip at a random pitch between 0.88 and 1.12.
			iTween.Stab(gameObject, iTween.Hash("audioclip", sonidoMovimientoImposible, "pitch", 1f + UnityEngine.Random.Range(-0.12f, 0.12f), "volume", 0.9f));
		}
	}

	public void Destruir()
	{
		// Children are listed first because reparenting them while enumerating the transform would
		// change the set being enumerated.
		List<Transform> partes = new List<Transform>();
		foreach (Transform parte in transform)
		{
			partes.Add(parte);
		}
		foreach (Transform parte in partes)
		{
			// Parts stay on the board under this piece's parent, while the empty piece goes back
			// to the "Tetris" pool.
			parte.parent = transform.parent;
		}
		if (fantasma != null)
		{
			Vector3 posicionOculta = fantasma.transform.position;
			posicionOculta.x = 1000f;
			fantasma.transform.position = posicionOculta;
			fantasma.SetActiveRecursively(false);
			fantasma = null;
		}
		transform.parent = PoolManager.Pools["Tetris"].group;
		PoolManager.Pools["Tetris"].Despawn(transform);
	}

	public void establecerTipo(int numTipo)
	{
		// Set before any ghost is built, since crearFantasma uses it both as the cache key and as
		// the sprite frame.
		tipoPieza = numTipo;
		iniciarDeNuevo();
	}

	private PlayMakerFSM m_controlador;

	private Vector3 movimientoFantasma;

	private GameObject fantasma;

	private int tipoPieza;

	private Vector3 movimientoActual;

	private Vector3 posicionDestinoActual;

	private float rotacionDestinoActual;

	/// <summary>
	/// Counts successful downward steps since the last reset. It drives the pitch and decides
	/// between a landing and an invalid spot.
	/// </summary>
	private int numAbajos;

	public AudioClip sonidoMover;

	public AudioClip sonidoRotar;

	public AudioClip sonidoBajar;

	public AudioClip sonidoColocado;

	public AudioClip sonidoMovimientoImposible;

	private int kMaxIntentos;

	private float kTiempoMovimientos;

	private iTween.EaseType kEasingMovimientos;
}
