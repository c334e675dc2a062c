/*
 * Each comenzarJuegoN button handler plays the tap clip through iTween.Stab at its own pitch and
 * then changes the music. The music change runs as a coroutine started on the shared
 * ControlMusical, not on this launcher. Games 1 to 5 request music tracks 1 to 5. Game 6 pauses
 * the music instead of switching track, and games 7 and 8 request tracks 6 and 7. musicaMenu
 * requests track 0.
 */
using System.Collections;
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class JuegosLanzadorController : MonoBehaviour
{
	/// <summary>
	/// The coroutine is started on musicaControlador, so it belongs to that object and is not cut
	/// short if this launcher is disabled.
	/// </summary>
	public void musicaMenu()
	{
		this.musicaControlador.StartCoroutine_Auto(this.musicaControlador.CambiarMusica(0));
	}

	public void comenzarJuego(int numJuego)
	{
	}

	/// <summary>
	/// Game 8 has the lowest pitch, 0.7, and requests track 7, one below its game number, because
	/// game 6 takes no track.
	/// </summary>
	public void comenzarJuego8()
	{
		Hashtable parametros = new Hashtable();
		parametros.Add("audioclip", sonidoToque);
		parametros.Add("pitch", 0.7f);
		iTween.Stab(gameObject, parametros);
		this.musicaControlador.StartCoroutine_Auto(this.musicaControlador.CambiarMusica(7));
	}

	public void comenzarJuego7()
	{
		Hashtable parametros = new Hashtable();
		parametros.Add("audioclip", sonidoToque);
		parametros.Add("pitch", 0.875f);
		iTween.Stab(gameObject, parametros);
		this.musicaControlador.StartCoroutine_Auto(this.musicaControlador.CambiarMusica(6));
	}

	/// <summary>
	/// Pausing here is why games 7 and 8 map to tracks 6 and 7 instead of 7 and 8.
	/// </summary>
	public void comenzarJuego6()
	{
		Hashtable parametros = new Hashtable();
		parametros.Add("audioclip", sonidoToque);
		parametros.Add("pitch", 0.75f);
		iTween.Stab(gameObject, parametros);
		this.musicaControlador.StartCoroutine_Auto(this.musicaControlador.PausarMusica());
	}

	public void comenzarJuego5()
	{
		Hashtable parametros = new Hashtable();
		parametros.Add("audioclip", sonidoToque);
		parametros.Add("pitch", 0.8f);
		iTween.Stab(gameObject, parametros);
		this.musicaControlador.StartCoroutine_Auto(this.musicaControlador.CambiarMusica(5));
	}

	public void comenzarJuego4()
	{
		Hashtable parametros = new Hashtable();
		parametros.Add("audioclip", sonidoToque);
		parametros.Add("pitch", 0.85f);
		iTween.Stab(gameObject, parametros);
		this.musicaControlador.StartCoroutine_Auto(this.musicaControlador.CambiarMusica(4));
	}

	public void comenzarJuego3()
	{
		Hashtable parametros = new Hashtable();
		parametros.Add("audioclip", sonidoToque);
		parametros.Add("pitch", 0.9f);
		iTween.Stab(gameObject, parametros);
		this.musicaControlador.StartCoroutine_Auto(this.musicaControlador.CambiarMusica(3));
	}

	public void comenzarJuego2()
	{
		Hashtable parametros = new Hashtable();
		parametros.Add("audioclip", sonidoToque);
		parametros.Add("pitch", 0.95f);
		iTween.Stab(gameObject, parametros);
		this.musicaControlador.StartCoroutine_Auto(this.musicaControlador.CambiarMusica(2));
	}

	/// <summary>
	/// Pitch 1 is the clip's normal speed. Games 2 to 5 step down by 0.05 each (0.95, 0.9, 0.85,
	/// 0.8), while games 6 to 8 use 0.75, 0.875 and 0.7.
	/// </summary>
	public void comenzarJuego1()
	{
		Hashtable parametros = new Hashtable();
		parametros.Add("audioclip", sonidoToque);
		parametros.Add("pitch", 1f);
		iTween.Stab(gameObject, parametros);
		this.musicaControlador.StartCoroutine_Auto(this.musicaControlador.CambiarMusica(1));
	}

	public GameObject controladorJuego1;

	public GameObject controladorJuego2;

	public GameObject controladorJuego3;

	public GameObject controladorJuego4;

	public GameObject controladorJuego5;

	public GameObject controladorJuego6;

	public GameObject controladorJuego7;

	/// <summary>
	/// musicaMenu and every non-empty comenzarJuegoN dereference this, so it must be assigned
	/// before any of them runs.
	/// </summary>
	public ControlMusical musicaControlador;

	/// <summary>
	/// Shared by all game buttons; only the pitch passed with it differs.
	/// </summary>
	public AudioClip sonidoToque;

	public PlayMakerFSM m_controladorArkanoid;

	public PlayMakerFSM m_controladorBolas;

	public PlayMakerFSM m_controladorSimon;
}
