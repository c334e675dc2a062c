/*
 * Toggles a global pause through Time.timeScale, and resumes time before it forwards the end of
 * the game to the piece controller.
 */
using UnityEngine;

[System.Serializable]
public class JuegoTetrisControlHelper : MonoBehaviour
{
	public CreaPiezasScript tetrisControlador;
	public bool pausado;
	
	public void Start ()
	{	
	}
	
	public void finalizarJuego ()
	{
		if (pausado) pausar();

		tetrisControlador.finalizarJuego();
	}

	public void pausar ()
	{
		
		if(pausado)
			Time.timeScale = 1;
		else
			Time.timeScale = 0;
		
		pausado=!pausado;
	}
}
