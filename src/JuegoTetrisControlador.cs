/*
 * Raises the shared PlayMaker level and sets the step time from the previous level.
 */
using UnityEngine;

[System.Serializable]
public class JuegoTetrisControlador : MonoBehaviour
{
	private float kSpeedInicial = 0.6F;
	private float kMultiplicadorVelocidadPorLevel = 0.05F;
	
	public void nivelSiguiente ()
	{
		// Postfix ++ returns the old level, so level 3 gives 0.6-0.15 = 0.45, floored at 0.06.
		int anteriorNivel = PlayMakerGlobals.Instance.Variables.GetFsmInt("nivelActual").Value++;
		
		float tiempo = kSpeedInicial-anteriorNivel*kMultiplicadorVelocidadPorLevel;
		if (tiempo<0.06F) tiempo = 0.06F;
		PlayMakerGlobals.Instance.Variables.GetFsmFloat("tiempoActual").Value = tiempo;
	}
}
