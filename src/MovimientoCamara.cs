/*
 * On mobile platforms, starts a five-second iTween MoveBy on this object at Start.
 */
using System.Collections;
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MovimientoCamara : MonoBehaviour
{
	public void Start()
	{
		if (Plataforma.esMovil())
		{
			Hashtable parametros = new Hashtable();
			parametros.Add("time", 5);
			iTween.MoveBy(gameObject, parametros);
		}
	}
}
