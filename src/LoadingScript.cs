/*
 * Works as a full-screen fade for scene changes. On Awake it fades its object to transparent and
 * then hides the renderer. cambiarEscena or cambiarMenu turns the renderer back on and fades to
 * opaque, and only when that fade completes is the scene stored in scena loaded.
 */
using System.Collections;
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LoadingScript : MonoBehaviour
{
	public LoadingScript()
	{
		scena = "Menu";
	}

	public void eliminarObjeto()
	{
		renderer.enabled = false;
	}

	public void Awake()
	{
		desaparecer();
	}

	public void desaparecer()
	{
		Hashtable parametros = new Hashtable();
		parametros.Add("alpha", 0);
		parametros.Add("time", 0.5f);
		parametros.Add("delay", 0.1f);
		// iTween calls these completion methods by name, so renaming eliminarObjeto or cargarNivel
		// silently breaks the chain.
		parametros.Add("onComplete", "eliminarObjeto");
		iTween.FadeTo(transform.gameObject, parametros);
	}

	public void cargarNivel()
	{
		Application.LoadLevel(scena);
	}

	public void aparecer()
	{
		renderer.enabled = true;
		Hashtable parametros = new Hashtable();
		parametros.Add("alpha", 1);
		parametros.Add("time", 0.3f);
		parametros.Add("delay", 0.1f);
		parametros.Add("onComplete", "cargarNivel");
		iTween.FadeTo(transform.gameObject, parametros);
	}

	public void cambiarEscena(string escena)
	{
		// The scene name is stored before the fade starts, so cargarNivel reads it when the fade
		// ends.
		scena = escena;
		aparecer();
	}

	public void cambiarMenu()
	{
		aparecer();
	}

	private string scena;
}
