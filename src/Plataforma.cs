/*
 * Static platform queries that return fixed values for a mobile Android build. The exception is
 * esAmazon, which reports the public static amazon flag, false until something sets it.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Plataforma : MonoBehaviour
{
	public static bool esMovil()
	{
		return true;
	}

	public static bool esIOS()
	{
		return false;
	}

	public static bool esAndroid()
	{
		return true;
	}

	public static bool esPC()
	{
		return false;
	}

	public static bool esMAC()
	{
		return false;
	}

	public static bool esWEB()
	{
		return false;
	}

	public static bool esStandAlone()
	{
		return false;
	}

	public static bool esAmazon()
	{
		return amazon;
	}

	[NonSerialized]
	public static bool amazon;
}
