/*
 * Makes objects on the Botadores layer bounce with a scale punch and a randomly pitched sound when
 * touched or clicked. Update starts one tratarToque coroutine per new touch, or per mouse click
 * when there are no touches. tratarToque keeps each object's first-seen scale in tablaBotadores,
 * so every punch restarts from it.
 */
using System.Collections;
using UnityEngine;

public class ControlBotadores : MonoBehaviour
{
	Hashtable tablaBotadores;
	public AudioClip sonidoBote;

	// Use this for initialization
	public void Start ()
	{
		Debug.Log("Iniciamos Control Botadores");
		tablaBotadores = new Hashtable();
	}
	
	
	
	
	public IEnumerator tratarToque(Vector3 pos, int num) {
		LayerMask capaMascara = (1 << LayerMask.NameToLayer("Botadores"));
		RaycastHit hit = new RaycastHit();
		Ray ray = Camera.main.ScreenPointToRay(pos);
		if (Physics.Raycast(ray, out hit, 100, capaMascara)) {
			GameObject objeto = hit.transform.gameObject;
			Vector3 escalaOriginal = new Vector3();
			// Storing the scale only on the first hit keeps a punch cut off midway from becoming
			// the new resting scale.
			if (tablaBotadores.ContainsKey(objeto)) {
				escalaOriginal = (Vector3)tablaBotadores[objeto];
			} else {
				escalaOriginal = objeto.transform.localScale;
				tablaBotadores.Add(objeto, escalaOriginal);
			}
			iTween.Stop(objeto, "punch");
			yield return new WaitForSeconds(0.01f);
			objeto.transform.localScale = escalaOriginal;
			iTween.PunchScale(objeto, 
												new Vector3(0.4f, 0.4f, 0.4f), 1.5f);
			// Pitch varies between 0.85 and 1.15 on each bounce.
			iTween.Stab(gameObject, iTween.Hash("audioclip", sonidoBote, "pitch", 1.0f + Random.Range(-0.15f,0.15f),"volume", 0.6f, "delay",0.0f));
		}
	}
	
	// Update is called once per frame
	public void Update ()
	{
		foreach ( Touch touch in Input.touches )
			if (touch.phase == TouchPhase.Began)
				StartCoroutine(tratarToque(touch.position, touch.fingerId));
		
		if (Input.touchCount == 0 && Input.GetMouseButtonDown(0)) {
			StartCoroutine(tratarToque(Input.mousePosition, 0));		
		}
	}
}
