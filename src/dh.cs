/*
 * Prints a fixed text through MonoBehaviour.print when Main is called.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class dh : MonoBehaviour
{
	public void Main()
	{
		MonoBehaviour.print("lol");
	}
}
