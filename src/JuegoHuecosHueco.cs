/*
 * Caches this object, its transform, the main camera and its starting local scale in Start; the
 * static constants set scaling and a random force size.
 */
using UnityEngine;

[System.Serializable]
public class JuegoHuecosHueco : MonoBehaviour
{
	public static float kTamScalado = 1.2f;
	public static float kTamScaladoToque = 1.2f;
	public static int kFuerzaRandom = 25;
	
	private Transform miTransform;
	
	private bool selected;
	private bool animacionEnMarcha = false;
	
	private Camera cam;
	private GameObject miObjeto;
	
	public bool tocando=false;
	
	private Vector3 escalaOriginal;
	
	private PackedSprite smScript = null;
	  
	public void Start ()
	{
		miObjeto = gameObject;
		escalaOriginal = transform.localScale;
		miTransform = transform;
		cam = Camera.main;
	}
}
