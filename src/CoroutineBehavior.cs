using UnityEngine;

public class CoroutineBehavior : MonoBehaviour {
	/// <summary>
	/// 	#METHOD: Awake
	/// 	#SYNTAX: private void Awake();
	///     #DESCRIPTION: Awake
	/// </summary>
	private void Awake() {
			// Registers this component as the host for Core.RunCoroutine; a later instance
			// replaces the earlier one.
			com.branevia.system.Core.coroutineBehavior = this;
	}

}
