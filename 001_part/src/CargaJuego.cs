using UnityEngine;

public class CargaJuego : MonoBehaviour
{
	/// <summary>
	/// Nothing in this class reads these fields yet.
	/// </summary>
	public string JuegoACargar  = "DemoMemory";
	private AsyncOperation asincOperacion;
	
	public void ComenzarCarga ()
	{
	}
	
	public void Start ()
	{
	}
	
}
