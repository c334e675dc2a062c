/*
 * On a press of the left mouse button over this object's GUITexture, tells the object named
 * Loading to fade in and load its stored scene, then destroys itself.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class dg : MonoBehaviour
{
	public void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (this.guiTexture.HitTest(Input.mousePosition, Camera.main))
			{
				GameObject objetoLoading = GameObject.Find("Loading");
				LoadingScript loadingScript = (LoadingScript)objetoLoading.GetComponent(typeof(LoadingScript));
				loadingScript.cambiarMenu();
				Destroy(gameObject);
			}
		}
	}
}
