/*
 * Logs the collider names, first contact point and normal of each collision, and the other
 * object's name on trigger entry.
 */
using UnityEngine;

public class ColisionDebug : MonoBehaviour
{
	public void OnCollisionEnter(Collision CollisionInfo)
	{
		string CollidedCollider = CollisionInfo.gameObject.name;
		// Only the first of the contacts is read.
		Vector3 Point = CollisionInfo.contacts[0].point;
		Vector3 Normal = CollisionInfo.contacts[0].normal;
        Debug.Log( CollisionInfo.contacts[0].thisCollider.name + " hit " + CollisionInfo.contacts[0].otherCollider.name );
		
		Debug.Log("CollidedCollider : " + CollidedCollider);
		Debug.Log("Point : " + Point);
		print("Normal : " + Normal);
	}
	
	public void OnTriggerEnter(Collider other)
	{
		string CollidedCollider = other.gameObject.name;	
		
		Debug.Log("CollidedCollider : " + CollidedCollider);
	}
}
