/*
 * Spawns stacked tiles from the "ContenedorFichas" pool and removes them, growing them in and
 * shrinking them out with iTween. crearFichasNivel appends tiles to arrayFichas, each 0.5 higher
 * and cycling sprite frames 0, 1, 2. quitarFichasNivel pops tiles from the end, and terminarJuego
 * removes them all. desaparecerFicha waits out the shrink before it reparents a tile and despawns
 * it.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class JuegoTetrisControlFichas : MonoBehaviour
{
	public GameObject fichaPrefab;
	
	private Array arrayFichas = new Array();
	
	private float kTiempoAparicion = 0.5f;
	private float kDelayAparicion = 0.05f;
	
	public void crearFichasNivel (int numFichas)
	{
		GameObject nuevaFicha=null;
		// The position restarts at zero on every call, so new tiles stack from local y 0 whatever
		// tiles already exist.
		Vector3 nuevaPosicion = Vector3.zero;
		CambiaAnimSprite cambiaScript = null;
		//Añadimos fichas
		for(int i=0;i<numFichas;i++) {
			Transform nuevoTrans = PoolManager.Pools["ContenedorFichas"].Spawn(fichaPrefab.transform);
			nuevoTrans.position = nuevaPosicion;
			nuevaFicha = nuevoTrans.gameObject;
			nuevoTrans.localPosition = nuevaPosicion;
			nuevaPosicion.y+=0.5f;
			nuevaFicha.name = "Ficha_Pieza_"+i;
			
			cambiaScript = (CambiaAnimSprite) nuevaFicha.GetComponent("CambiaAnimSprite");
			cambiaScript.cambiarFrame(i%3);
			
			//Para que aparezca suavecito
			nuevoTrans.localScale = Vector3.zero;
			
			nuevoTrans.parent = gameObject.transform;
			// Each tile grows 0.05 s after the one before it.
			iTween.ScaleTo(nuevaFicha, iTween.Hash(
				"scale",Vector3.one,
				"time",kTiempoAparicion,
				"easetype",iTween.EaseType.easeOutBack,
				"delay",kDelayAparicion*i));
			
			arrayFichas.Add(nuevaFicha);
		}
	}
	
	public IEnumerator desaparecerFicha (GameObject ficha,float num)
	{
		iTween.ScaleTo(ficha, iTween.Hash(
				"scale",Vector3.zero,
				"time",kTiempoAparicion,
				"easetype",iTween.EaseType.easeInBack,
				"delay",kDelayAparicion*num));
		// The wait covers both the delay and the tween, so a tile is despawned only after it has
		// shrunk.
		yield return new WaitForSeconds(kTiempoAparicion+kDelayAparicion*num);
		ficha.transform.parent = PoolManager.Pools["ContenedorFichas"].group;
		PoolManager.Pools["ContenedorFichas"].Despawn(ficha.transform);
	}
	
	public void quitarFichasNivel (float numFichas)
	{		
		//Quitamos fichas
		GameObject ficha = null;
		
		for(int i=0;i<numFichas;i++) {
			if (arrayFichas.length>0)	{
				ficha = (GameObject) arrayFichas.Pop();
				// The first tile popped gets the longest delay. Removing 3 gives num values of
				// 1.5, 1 and 0.5, which are delays of 0.075, 0.05 and 0.025 s.
				StartCoroutine_Auto(desaparecerFicha(ficha,(numFichas-i)/2));
			}
		}
		
	}
	
	public void terminarJuego ()
	{
		int i=0;
		foreach (GameObject ficha in arrayFichas) {
			// (i++)/2 is integer division, so the delay steps go 0, 0, 1, 1, 2, and so on.
			StartCoroutine_Auto(desaparecerFicha(ficha,(float)((i++)/2)));
		}
		// The list is emptied right away, since each started coroutine already holds its own tile.
		arrayFichas.Clear();
	}
}
