/*
 * Builds falling pieces from pooled parts and hands them one at a time to a PlayMaker FSM, always
 * keeping the following piece on show as a preview. Start fills the table of shapes and calls
 * reiniciar. After that, the first crearNuevaPieza call makes two pieces: the current one and the
 * preview. colocarNuevaPieza moves the current piece to its parent's origin. Its oncomplete
 * callback, movimientoTerminado, then writes the piece into the FSM variable "piezaActual" and
 * sends "Pieza Lista".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CreaPiezasScript : MonoBehaviour
{
	public GameObject piezaCompletaPrefab;
	
	public GameObject partePiezaPrefab;
	
	/// <summary>
	/// Counter used only to give each spawned piece a unique name; reiniciar sets it back to zero.
	/// </summary>
	private int numPiezaActual;
	
	/// <summary>
	/// Each entry is an ArrayList of Vector2 cell offsets. Its index is the shape type later passed
	/// to the parts and to PiezaScript.
	/// </summary>
	private List<object> PiezasPosiciones = new List<object>();
	
	private List<object> PiezasColores = new List<object>();
	
	public Transform contenedorPiezaSiguiente;
	
	/// <summary>
	/// Holds the piece shown as the preview; null means no piece is queued yet.
	/// </summary>
	private GameObject piezaAnterior;
	
	private GameObject piezaActual;
	
	private PlayMakerFSM m_controlador;
	
	private float kTiempoEmpezar = 0.5f;
	
	public virtual void reiniciar ()
	{
		numPiezaActual = 0;
		// With no queued piece, the next crearNuevaPieza builds both the current piece and the
		// preview.
		piezaAnterior = null;
	}
	
	public virtual void Start ()
	{
		m_controlador = (PlayMakerFSM)this.gameObject.GetComponent("PlayMakerFSM");
		// Three shapes: three cells in a row, two cells, and an L of three cells.
		PiezasPosiciones.Add(new ArrayList {
			new Vector2(-1, 0),
			new Vector2(0, 0),
			new Vector2(1, 0)
		});
		PiezasPosiciones.Add(new ArrayList {
			new Vector2(0, 0),
			new Vector2(-1, 0)
		});
		PiezasPosiciones.Add(new ArrayList {
			new Vector2(0, 1),
			new Vector2(-1, 0),
			new Vector2(0, 0)
		});
		reiniciar();
	}
	
	public virtual void cambiarLayer (GameObject objeto, int layerNuevo)
	{
		// Only direct children change layer; the object itself and deeper descendants keep theirs.
		foreach (Transform hijo in objeto.transform) {
			hijo.gameObject.layer = layerNuevo;
		}
	}
	
	/// <summary>
	/// iTween calls this by name through the "oncomplete" entry in colocarNuevaPieza.
	/// </summary>
	public virtual void movimientoTerminado ()
	{
		// Snaps exactly to the origin in case the eased move stops slightly short.
		piezaActual.transform.localPosition = new Vector3(0, 0, 0);
		m_controlador.FsmVariables.GetFsmGameObject("piezaActual").Value = piezaActual;
		m_controlador.SendEvent("Pieza Lista");
		this.cambiarLayer(piezaActual, 0);
	}
	
	public virtual void colocarNuevaPieza ()
	{
		Hashtable movimiento = new Hashtable();
		movimiento.Add("position", new Vector3(0, 0, 0));
		movimiento.Add("time", kTiempoEmpezar);
		movimiento.Add("easetype", iTween.EaseType.easeInOutExpo);
		movimiento.Add("islocal", true);
		movimiento.Add("oncomplete", "movimientoTerminado");
		movimiento.Add("oncompletetarget", this.gameObject);
		iTween.MoveTo(piezaActual, movimiento);
		Hashtable escalado = new Hashtable();
		escalado.Add("scale", Vector3.one);
		escalado.Add("time", kTiempoEmpezar);
		escalado.Add("easetype", iTween.EaseType.easeOutBack);
		iTween.ScaleTo(piezaActual, escalado);
	}
	
	public virtual void crearNuevaPieza ()
	{
		// Both the whole piece and its parts come from the "Tetris" pool.
		Transform transformPieza = PoolManager.Pools["Tetris"].Spawn(piezaCompletaPrefab.transform);
		transformPieza.position = new Vector3(contenedorPiezaSiguiente.position.x + 0.25f, contenedorPiezaSiguiente.position.y - 0.25f, contenedorPiezaSiguiente.position.z - 0.3f);
		GameObject piezaCompleta = transformPieza.gameObject;
		piezaCompleta.name = "Pieza" + numPiezaActual++;
		// The integer Random.Range excludes its maximum, so cual is 0, 1 or 2.
		int cual = UnityEngine.Random.Range(0, PiezasPosiciones.Count);
		// Per-shape nudge that centres the preview; for example, cual 0 shifts by -0.25 in x and
		// -0.05 in y.
		if (cual == 0) {
			piezaCompleta.transform.position += new Vector3(-0.25f, 0f, 0f);
			piezaCompleta.transform.position += new Vector3(0f, -0.05f, 0f);
		} else if (cual == 1) {
			piezaCompleta.transform.position += new Vector3(0.1f, 0f, 0f);
			piezaCompleta.transform.position -= new Vector3(0f, 0.05f, 0f);
		} else if (cual == 2) {
			piezaCompleta.transform.position += new Vector3(0f, 0f, 0f);
			piezaCompleta.transform.position += new Vector3(0f, -0.3f, 0f);
		}
		ArrayList posiciones = (ArrayList)PiezasPosiciones[cual];
		GameObject parte;
		int contador = 0;
		CambiaAnimSprite cambiaScript;
		foreach (Vector2 pos in posiciones) {
			Transform transformParte = PoolManager.Pools["Tetris"].Spawn(partePiezaPrefab.transform);
			transformParte.position = new Vector3(pos.x, pos.y, 0);
			parte = transformParte.gameObject;
			transformParte.parent = piezaCompleta.transform;
			transformParte.localScale = Vector3.one;
			// Re-set after parenting so the offsets are relative to the piece rather than to world
			// space.
			transformParte.localPosition = new Vector3(pos.x, pos.y, 0);
			parte.name = piezaCompleta.name + "_Parte" + contador++;
			cambiaScript = (CambiaAnimSprite)parte.GetComponent("CambiaAnimSprite");
			// The shape index also picks the part's sprite frame, so each shape gets its own look.
			cambiaScript.cambiarFrame(cual);
		}
		PiezaScript scriptPieza = (PiezaScript)piezaCompleta.GetComponent("PiezaScript");
		scriptPieza.establecerTipo(cual);
		piezaCompleta.transform.parent = this.transform;
		// While the piece is a preview its parts use layer 25; movimientoTerminado sets them back
		// to layer 0.
		this.cambiarLayer(piezaCompleta, 25);
		// On the first call the piece is queued and the method calls itself once. On the second
		// call piezaAnterior is set, so the queued piece becomes the current one and the new piece
		// becomes the preview.
		if (piezaAnterior == null) {
			piezaAnterior = piezaCompleta;
			this.crearNuevaPieza();
		} else {
			piezaActual = piezaAnterior;
			// The preview is drawn at 0.7 scale and grows in from zero over 0.5 s after a 0.25 s
			// delay.
			piezaCompleta.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			Hashtable aparicion = new Hashtable();
			aparicion.Add("scale", Vector3.zero);
			aparicion.Add("time", kTiempoEmpezar);
			aparicion.Add("easetype", iTween.EaseType.easeOutBack);
			aparicion.Add("delay", kTiempoEmpezar / 2);
			iTween.ScaleFrom(piezaCompleta, aparicion);
			piezaAnterior = piezaCompleta;
		}
	}
	
	public virtual void finalizarJuego ()
	{
		PiezaScript.inicializar();
		m_controlador.SendEvent("Terminar Juego");
	}
	
	public virtual void Main ()
	{
	}
}
