/*
 * Drives one block of a falling piece. When asked, comprobarLinea probes one unit left and right
 * and, through testVecinoDireccion, walks the row to learn whether it is filled up to a non-piece
 * collider on both sides. A full row runs lineaEncontrada, which starts piezaLineaEncontrada on
 * every block of that row. After a short delay, each of those casts upward and adds one pending
 * row to every block above. FixedUpdate then spends that count as a downward move, and the fields
 * ultimoComprobar and ultimoPadre are written on neighbours as markers shared across the row.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class PartePiezaScript : MonoBehaviour
{
	private bool resultadoPrevio = false;
	private PlayMakerFSM m_controlador;
	/// <summary>
	/// Marker pair written onto neighbours during a row check; a neighbour already holding the same
	/// pair ends the walk early.
	/// </summary>
	protected string ultimoComprobar;
	protected string ultimoPadre;
	protected bool finalizando = false;
	/// <summary>
	/// Rows this block must still fall, added to by blocks cleared below it and consumed in
	/// FixedUpdate.
	/// </summary>
	private int bajarNumLineas = 0;
	public AudioClip sonidoLinea;
	
	//Constantes
	private float kTiempoRecolocacionPiezasSueltas;
	
	// Constructor
	public PartePiezaScript()
	{
		// Seconds a block takes to slide down after rows beneath it are removed.
		kTiempoRecolocacionPiezasSueltas = 0.6f;
	}
	
	public virtual  void Start()
	{
		// The state machine on this object receives the "Es Linea" and "No Linea" events.
		m_controlador = ( (PlayMakerFSM) gameObject.GetComponent("PlayMakerFSM") );
		reStart();
	}
	
	public virtual  void reStart()
	{
		// Clears the markers so the next comprobarLinea is not skipped by a stale parent name.
		ultimoPadre = string.Empty;
		ultimoComprobar = string.Empty;
		bajarNumLineas = 0;
		finalizando = false;
		resultadoPrevio = false;
	}
	
	public virtual  void OnSpawned()
	{
		reStart();
	}
	
	public virtual  void FixedUpdate()
	{
		// Several cleared rows below add up before this runs, so a block over two cleared rows
		// makes a single move of two units.
		if ( bajarNumLineas > 0 )
		{
			recolocarParte( bajarNumLineas );
			bajarNumLineas = 0;
		}
	}
	
	public virtual  bool testVecinoDireccion( Vector3 movimiento )
	{
		PartePiezaScript partePieza = null;
		RaycastHit hit;
		Vector3 nuevaPosicion = transform.position + movimiento;
		
		Debug.DrawLine( transform.position, nuevaPosicion, Color.blue, 1.0f );
		
		// A miss means an empty cell, so the row has a gap; a non-piece hit counts as reaching the
		// row's border.
		if ( Physics.Linecast( transform.position, nuevaPosicion, out hit ) )
		{
			if ( hit.collider.tag == "Pieza" )
			{
				partePieza = ( (PartePiezaScript) hit.collider.gameObject.GetComponent("PartePiezaScript") );
				// A neighbour already carrying the same markers counts as checked, which stops the
				// walk from repeating over blocks already visited.
				if ( ( ultimoComprobar == partePieza.ultimoComprobar ) && ( ultimoPadre == partePieza.ultimoPadre ) )
				{
					return true;
				}
				else 
				{
					partePieza.ultimoComprobar = name;
					partePieza.ultimoPadre = ultimoPadre;
					return partePieza.testVecinoDireccion( movimiento );
				}
			}
			else 
			{
				return true;
			}
		}
		else 
		{
			return false;
		}
	}
	
	public virtual  void estadoCambiarSuperiores()
	{
		// Only counts here; the move waits for FixedUpdate.
		bajarNumLineas++;
	}
	
	public virtual  void moverPiezasSuperiores()
	{
		Vector3 direccion = new Vector3( 0, 1, 0 );
		RaycastHit hit;
		Ray rayoLinea = new Ray( transform.position, direccion );
		PartePiezaScript partePieza = null;
		
		Debug.DrawLine( rayoLinea.origin, ( rayoLinea.origin + ( direccion * 100 ) ), Color.white, 0.8f, false );
		// Steps upward hit by hit until nothing lies within 100 units, stopping early at the first
		// collider not tagged "Pieza".
		while ( Physics.Raycast( rayoLinea, out hit, 100 ) )
		{
			if ( ( rayoLinea.origin != hit.point ) && ( hit.collider.gameObject != gameObject ) )
			{
				if ( hit.collider.tag == "Pieza" )
				{
					partePieza = ( (PartePiezaScript) hit.collider.gameObject.GetComponent("PartePiezaScript") );
					// Blocks of the row being cleared are skipped so they are not moved down as
					// well.
					if ( !partePieza.finalizando )
					{
						partePieza.estadoCambiarSuperiores();
						Debug.DrawLine( rayoLinea.origin, hit.point, Color.blue, 2, false );
					}
				}
				else 
				{
					break;
				}
			}
			// A hit at the ray's own origin would repeat forever, so the origin is pushed up half
			// a unit instead.
			if ( rayoLinea.origin == hit.point )
			{
				rayoLinea.origin = rayoLinea.origin + ( direccion / 2 );
			}
			else
			{
				rayoLinea.origin = hit.point;
			}
		}
	}
	
	public virtual  IEnumerator piezaLineaEncontrada()
	{
		// Set before the delay so upward scans from other cleared blocks leave this one alone.
		finalizando = true;
		m_controlador.SendEvent("Es Linea");
		yield return new WaitForSeconds(0.2f);
		moverPiezasSuperiores();
	}
	
	public virtual  void lineaEncontrada()
	{
		PlayMakerGlobals.Instance.Variables.GetFsmFloat("numLineasHechas").Value = PlayMakerGlobals.Instance.Variables.GetFsmFloat("numLineasHechas").Value + 1;
		// Counts this row without writing it back. For example, 10 rows per level with 4 remaining
		// gives 3, a fraction of 0.7 and a pitch of 1.36.
		int numLineasActual = PlayMakerGlobals.Instance.Variables.GetFsmInt("numLineasRestantes").Value - 1;
		int numLineasPorLevel = PlayMakerGlobals.Instance.Variables.GetFsmInt("nunLineasPorNivel").Value;
		
		float porcientoPitch = (0f + numLineasPorLevel - numLineasActual) / (0f + numLineasPorLevel);
		float nuevoPitch = 0.8f + (0.8f * porcientoPitch);
		Debug.Log("nuevoPitch:" + nuevoPitch + " numLineasActual:" + numLineasActual + " numLineasPorLevel:" + numLineasPorLevel + " porcientoPitch:" + porcientoPitch);
		// Needs a parent and a grandparent; the sound is played on the grandparent.
		iTween.Stab( transform.parent.parent.gameObject, iTween.Hash("audioclip", sonidoLinea, "pitch", nuevoPitch, "volume", 0.9f) );
		
		m_controlador.SendEvent("Es Linea");
		Vector3 direccionIzq = new Vector3( -1, 0, 0 );
		Vector3 direccionDer = new Vector3( 1, 0, 0 );
		Vector3 nuevaPosicion = transform.position;
		RaycastHit hit;
		PartePiezaScript partePieza = null;
		// Walks left until the first gap or non-piece collider, starting the clear on each block
		// passed; the right walk below does the same.
		while ( Physics.Linecast( nuevaPosicion, nuevaPosicion + direccionIzq, out hit ) )
		{
			Debug.DrawLine( nuevaPosicion, nuevaPosicion + direccionIzq, Color.red, 0.3f, false );
			if ( hit.collider.tag == "Pieza" )
			{
				partePieza = ( (PartePiezaScript) hit.collider.gameObject.GetComponent("PartePiezaScript") );
				partePieza.StartCoroutine_Auto(partePieza.piezaLineaEncontrada());
				nuevaPosicion += direccionIzq;
			}
			else 
			{
				break;
			}
		}
		
		nuevaPosicion = transform.position;
		while ( Physics.Linecast( nuevaPosicion, nuevaPosicion + direccionDer, out hit ) )
		{
			Debug.DrawLine( nuevaPosicion, nuevaPosicion + direccionDer, Color.magenta, 0.3f, false );
			if ( hit.collider.tag == "Pieza" )
			{
				partePieza = ( (PartePiezaScript) hit.collider.gameObject.GetComponent("PartePiezaScript") );
				partePieza.StartCoroutine_Auto(partePieza.piezaLineaEncontrada());
				nuevaPosicion += direccionDer;
			}
			else 
			{
				break;
			}
		}
		
		
		
		// This block is cleared last, after both sides of the row.
		StartCoroutine_Auto(piezaLineaEncontrada());
	}
	
	public virtual  void comprobarLinea()
	{
		// Rechecking is skipped while the block is still under the same parent as at its last
		// check.
		if ( ultimoPadre == transform.parent.name )
		{
			return;
		}
		ultimoPadre = transform.parent.name;
		Vector3 direccionIzq = new Vector3( -1, 0, 0 );
		Vector3 direccionDer = new Vector3( 1, 0, 0 );
		bool resultadoIzq = false;
		bool resultadoDer = false;
		RaycastHit hitIzq;
		RaycastHit hitDer;
		PartePiezaScript partePieza = null;
		ultimoComprobar = name;
		Debug.DrawLine( transform.position, transform.position + direccionIzq, Color.blue, 2.0f, false );
		Debug.DrawLine( transform.position, transform.position + direccionDer, Color.cyan, 2.0f, false );
		bool comprobarIzq = Physics.Linecast( transform.position, transform.position + direccionIzq, out hitIzq );
		bool comprobarDer = Physics.Linecast( transform.position, transform.position + direccionDer, out hitDer );
		// Both sides must hit something; an empty cell next to this block means the row cannot be
		// full.
		if ( comprobarIzq && comprobarDer != false )
		{
			if ( hitIzq.collider.tag == "Pieza" )
			{
				partePieza = ( (PartePiezaScript) hitIzq.collider.gameObject.GetComponent("PartePiezaScript") );
				partePieza.ultimoComprobar = name;
				partePieza.ultimoPadre = transform.parent.name;
				resultadoIzq = partePieza.testVecinoDireccion( direccionIzq );
			}
			else 
			{
				// A non-piece collider right beside this block closes that side of the row.
				resultadoIzq = true;
			}
			if ( hitDer.collider.tag == "Pieza" )
			{
				partePieza = ( (PartePiezaScript) hitDer.collider.gameObject.GetComponent("PartePiezaScript") );
				partePieza.ultimoComprobar = name;
				partePieza.ultimoPadre = transform.parent.name;
				resultadoDer = partePieza.testVecinoDireccion( direccionDer );
			}
			else 
			{
				resultadoDer = true;
			}
			if ( resultadoIzq )
			{
				if ( resultadoDer )
				{
					lineaEncontrada();
				}
			}
		}
		else 
		{
			// The markers are still set on the touching neighbours, so they skip testing this row
			// for the same parent.
			if ( ( comprobarIzq && ( hitIzq.collider.tag == "Pieza" ) ) )
			{
				partePieza = ( (PartePiezaScript) hitIzq.collider.gameObject.GetComponent("PartePiezaScript") );
				partePieza.ultimoComprobar = name;
				partePieza.ultimoPadre = transform.parent.name;
			}
			if ( ( comprobarDer && ( hitDer.collider.tag == "Pieza" ) ) )
			{
				partePieza = ( (PartePiezaScript) hitDer.collider.gameObject.GetComponent("PartePiezaScript") );
				partePieza.ultimoComprobar = name;
				partePieza.ultimoPadre = transform.parent.name;
			}
			m_controlador.SendEvent("No Linea");
		}
	}
	
	public virtual  void recolocarParte( int numeroLineasBajar )
	{
		// The move is relative, in world space, with one unit per row to fall.
		float distancia = numeroLineasBajar;
		Hashtable opciones = new Hashtable();
		opciones.Add("y", -distancia);
		opciones.Add("time", kTiempoRecolocacionPiezasSueltas);
		opciones.Add("easetype", iTween.EaseType.easeInOutExpo);
		opciones.Add("space", "world");
		iTween.MoveBy( gameObject, opciones );
	}
}
