	using UnityEngine;
	
	using com.branevia.system;
	
	/// <summary>
	///
	///     #FILENAME: CoreBehaviour.cs
	///     #CLASS: CoreBehaviour
	///
	/// </summary>
	public class CoreBehaviour:MonoBehaviour {
		/// <summary>
		/// 	#METHOD: Update
		/// 	#SYNTAX: private void Update();
		///     #DESCRIPTION: Update
		/// </summary>
		private void Update() {
			Core.Update();
		}
		
		/// <summary>
		/// 	#METHOD: OnLevelWasLoaded
		/// 	#SYNTAX: private void OnLevelWasLoaded(int p_index);
		///		#DESCRIPTION: OnLevelWasLoaded
		///		#PARAM: p_index
		/// </summary>
		private void OnLevelWasLoaded(int p_index) {
			// Every registered updateable is dropped on a scene load, so objects have to register
			// again in the new scene.
			Core.Clear<IUpdateable>();
		}
		
	}
