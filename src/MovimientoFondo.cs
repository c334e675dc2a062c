/*
 * One frame after Start, sets this object bobbing endlessly along z by one unit each way, four
 * seconds per leg, with eased ends.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MovimientoFondo : MonoBehaviour
{
	public MovimientoFondo()
	{
		this.kTamEscalado = 1.5f;
		this.kTiempoEscalado = 10;
	}

	public IEnumerator animar()
	{
		// Yielding an int waits one frame in Unity, not ten of anything.
		yield return 10;
		tamOriginal = transform.localScale;
		Hashtable parametros = new Hashtable();
		parametros.Add("z", 1);
		parametros.Add("time", 4);
		parametros.Add("looptype", "pingpong");
		parametros.Add("transition", "easeInOutQuad");
		iTween.MoveBy(gameObject, parametros);
	}

	public void Start()
	{
		StartCoroutine_Auto(this.animar());
	}

	private Vector3 tamOriginal;

	public float kTamEscalado;

	public int kTiempoEscalado;
}
