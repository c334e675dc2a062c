using UnityEngine;

public class ArranqueInicialMenu : MonoBehaviour
{
	
	public UIPanel panelInicial;
	public UIPanelManager panelControlador;
	
	/// <summary>
	/// Applied in Start, not here; changing it later has no effect.
	/// </summary>
	public int fpsObjetivo = 300; 
	
	public void Update()
	{
	}
	
	
	public void mostrarMenu()
	{
		panelControlador.BringIn(panelInicial, UIPanelManager.MENU_DIRECTION.Forwards);
	}
	
	public void Start()
	{
		Application.targetFrameRate = fpsObjetivo; 		// set the target frame rate to gain a frame for every extra cpu.
		Debug.Log("Application.targetFrameRate = " + Application.targetFrameRate);
	}
	
}
