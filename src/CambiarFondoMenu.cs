/*
 * Hides the object at once, fades it in over one second, then loads the Menu scene.
 */
using UnityEngine;

public class CambiarFondoMenu : MonoBehaviour
{
	public void Update()
	{
	}
	
	// Use this for initialization
	public void Start()
	{
		// A zero-length fade hides it immediately, and its onComplete starts the fade-in.
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 0, "onComplete", "Aparecer"));
	}
	
	public void Aparecer()
	{
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 1, "time", 1, "onComplete", "CambioNivel"));
	}

	public void CambioNivel()
	{
		Application.LoadLevel("Menu");
	}
}
