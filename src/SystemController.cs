/*
 * Sets up one persistent controller object. Reset names it, adds the timer, core and coroutine
 * behaviours if they are missing, and initialises NetSend and UTween. Update then ticks these each
 * frame.
 */
using UnityEngine;

using com.branevia.system;
using com.branevia.transitions;

public class SystemController : MonoBehaviour
{
	private void Reset() {
		
		// Setup is skipped when an object with this name already exists.
		if ( GameObject.Find( "@System Controller" ) != null ){
			return;
		}
		
		name="@System Controller";
		
		if (gameObject.GetComponent<TimerBehaviour>() == null){
			gameObject.AddComponent<TimerBehaviour>();
		}
		
		if (gameObject.GetComponent<CoreBehaviour>() == null){
			gameObject.AddComponent<CoreBehaviour>();
		}
		
		if (gameObject.GetComponent<CoroutineBehavior>() == null){
			gameObject.AddComponent<CoroutineBehavior>();
		}
		
		// Initialization section
		NetSend.Init();
		UTween.Init();
	}
	
	private void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	private void Update()
	{	
		NetSend.Update();
		QueueLoader.Update();
		UTween.UpdateAll();
	}
}
