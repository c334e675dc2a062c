using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum EEstadoJuego
{
	Parado,
	ApareciendoBola,
	Jugando
}

[System.Serializable]
public class JuegoArkanoidControlador : MonoBehaviour
{
	public GameObject cajaPrefab;
	public Transform posicionador;
	public JuegoArkanoidPelota pelota;
	public int numCajas = 20;
	public int numFilas = 4;
	
	[System.NonSerialized]
	public EEstadoJuego estadoJuego = EEstadoJuego.Parado;
	
	private PlayMakerFSM m_controlador;
	private List<GameObject> cajas = new List<GameObject>();
	private int nivelActual;
	
	public virtual void Awake ()
	{
		m_controlador = (PlayMakerFSM)gameObject.GetComponent("PlayMakerFSM");
	}
	
	public virtual void comenzarJuego ()
	{
		nivelActual = 1;
		colocarCajas();
		pelota.aparecerBola(nivelActual);
	}
	
	public virtual void colocarCajas ()
	{
		// Rows of numCajas/numFilas bricks spread over the posicionador, as the other games lay their pieces.
		int cajasPorFila = numCajas/numFilas;
		float izquierda = posicionador.position.x - posicionador.lossyScale.x/2;
		float arriba = posicionador.position.y + posicionador.lossyScale.y/2;
		float anchoColumna = posicionador.lossyScale.x/(cajasPorFila-1);
		float altoFila = posicionador.lossyScale.y/(numFilas-1);
		for (int i=0;i<numCajas;i++) {
			Transform caja = PoolManager.Pools["Arkanoid"].Spawn(cajaPrefab.transform);
			caja.parent = transform;
			caja.position = new Vector3(izquierda + anchoColumna*(i%cajasPorFila), arriba - altoFila*(i/cajasPorFila), posicionador.position.z);
			((JuegoArkanoidCaja)caja.GetComponent("JuegoArkanoidCaja")).cambiarFrame(nivelActual, i);
			cajas.Add(caja.gameObject);
		}
	}
	
	public virtual IEnumerator cajaTocada (GameObject caja)
	{
		// A brick counts once, and not at all once finalizarJuego has sent it away; its collider stays off until cambiarFrame lays it again.
		if (!cajas.Remove(caja)) yield break;
		caja.collider.enabled = false;
		((JuegoArkanoidCaja)caja.GetComponent("JuegoArkanoidCaja")).cajaDesapareer();
		if (cajas.Count > 0) yield break;
		m_controlador.SendEvent("Nivel Superado");
		nivelActual++;
		colocarCajas();
	}
	
	public virtual void pelotaTocadoSuelo ()
	{
		m_controlador.SendEvent("Bola Perdida");
	}
	
	public virtual void nuevaPelota (int nivel)
	{
		pelota.aparecerBola(nivel);
	}
	
	public virtual void palaTocada ()
	{
		m_controlador.SendEvent("Pala Tocada");
	}
	
	public virtual void Update ()
	{
		if (estadoJuego == EEstadoJuego.Parado) return;
		// The paddle follows the finger's or the mouse's x; its rigidbody gets the speed of that move,
		// which the ball reads at launch.
		Vector3 posicionPala = pelota.palaTocadora.transform.position;
		float xAnterior = posicionPala.x;
		if (Input.touchCount > 0) posicionPala.x = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x;
		else if (Input.GetMouseButton(0)) posicionPala.x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
		pelota.palaTocadora.transform.position = posicionPala;
		float velocidadX = Time.deltaTime > 0 ? (posicionPala.x - xAnterior)/Time.deltaTime : 0;
		pelota.palaTocadora.rigidbody.velocity = new Vector3(velocidadX, 0, 0);
	}
	
	public virtual void finalizarJuego ()
	{
		estadoJuego = EEstadoJuego.Parado;
		for (int i=0;i<cajas.Count;i++) {
			// The brick staggers its own vanishing by i.
			JuegoArkanoidCaja caja = (JuegoArkanoidCaja)cajas[i].GetComponent("JuegoArkanoidCaja");
			caja.StartCoroutine(caja.cajaDesapareer(i));
		}
		cajas.Clear();
		m_controlador.SendEvent("Terminar Juego");
	}
}
