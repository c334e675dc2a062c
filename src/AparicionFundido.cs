using UnityEngine;

public class AparicionFundido : MonoBehaviour
{
	/// <summary>
	/// cambiarMenu loads whatever is stored here, so after cambiarEscena it is no longer always
	/// Menu.
	/// </summary>
	string scena = "Menu";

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
		// Fading out from Awake reveals the scene; once alpha reaches zero the renderer is turned
		// off so the cover no longer draws.
		iTween.FadeTo(transform.gameObject, iTween.Hash("alpha", 0, "time", 0.5f, "delay", 0.1f, "onComplete", "eliminarObjeto"));
	}
	
	public void cargarNivel()
	{
		Application.LoadLevel(scena);
	}
	
	public void aparecer()
	{
		renderer.enabled = true;
		// The level loads only after the cover is fully opaque, so the switch is hidden.
		iTween.FadeTo(transform.gameObject, iTween.Hash("alpha", 1, "time", 0.3f, "delay", 0.1f, "onComplete", "cargarNivel"));
	}

	//En caso de querer cambiar de escena, ponemos el nombre en la variable	
	public void cambiarEscena(string escena)
	{
		this.scena = escena;
		aparecer();
	}

	//Si sólo queremos regresar al menú, utilizamos este
	public void cambiarMenu()
	{
		aparecer();
	}
}
