using System.Collections;
using UnityEngine;

public class AjustarFondo : MonoBehaviour
{
	public float scalaXOriginal;  //la escala X con la que esta puesto el sprite (esto se hace así para no machacarla)
	
	
	public void Awake() {
		//ponemos la escala en local para poder ser reescalada siempre igual
		scalaXOriginal = transform.localScale.x;
		//ajustamos el tamaño del fondo
		reajustar();
	}
	
	//ajustamos el tamaño del fondo
	public void reajustar() {
		//damos la vuelta a la proporcion (Width/Height en lugar de Height/Width) y la ponemos en la escalaX
		float proporcion = ((float)Screen.width + 0f) / ((float)Screen.height + 0f);
		
		// Multiplying by width/height widens the sprite to the screen aspect, e.g. 1024x768 gives
		// 1.333 times the scale saved in Awake.
		float nuevaEscalaX = proporcion *scalaXOriginal;
		
		Vector3 v = transform.localScale;
		v.x = nuevaEscalaX;
		transform.localScale = v;
		
	}
	
	//reajustar siempre al arrancar; con la 2ª vuelta se arreglan algunos bugs
	public IEnumerator Start() {
		reajustar();
		// A second pass after 0.1 s catches screen sizes that were not final on the first frame.
		yield return new WaitForSeconds(0.1f);
		reajustar();
	}
	
}
