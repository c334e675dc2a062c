/*
 * Assigns one layer to a transform's object and then, recursing depth first, to every descendant.
 */
using UnityEngine;

public class GameObjectHelper : MonoBehaviour
{
	public GameObjectHelper()
	{
		
	}
	
	public static void SetLayerRecursively( Transform transform, int layer ) {
		transform.gameObject.layer = layer;
		
		for( int i = 0; i < transform.childCount; i++ )
			SetLayerRecursively( transform.GetChild( i ), layer );
	}
}
