/*
 * Loads the scene named by JuegoACargar in the background only once ComenzarCarga is called.
 */
using UnityEngine;

public class CargaJuego : MonoBehaviour
{
	public string JuegoACargar  = "DemoMemory";
	private AsyncOperation asincOperacion;
	
	public void ComenzarCarga ()
	{
		asincOperacion = Application.LoadLevelAsync(JuegoACargar);
	}
	
	public void Start ()
	{
	}
	
}
