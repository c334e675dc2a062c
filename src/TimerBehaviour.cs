using UnityEngine;

using com.branevia.system;

public class TimerBehaviour : MonoBehaviour
{
	public int activeTimer;
	
	private void Awake() {
		activeTimer = 0;
	}
	
	// Update is called once per frame
	private void Update(){
		// Only mirrors Timer.count so it can be seen in the inspector.
		activeTimer = Timer.count;
	}
	
	private void OnLevelWasLoaded(int p_index) {
		// Every timer is cleared on a scene load.
		Timer.Clear();
	}
}
