/*
 * On entering its state, destroys every direct child of the owner or a chosen object after an
 * optional delay, then finishes straight away without waiting for the destruction.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GameObject)]
	[Tooltip("Destroy all the children from the Game Object.")]
	public class DestroyChildren : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault gameObject;

		[Tooltip("The delay in seconds to destroy the children.")]
		public FsmFloat delay;
		
		
		public override void Reset()
		{
			gameObject = null;
			delay = 0f;
		}
		
		public override void OnEnter()
		{
			if (gameObject.OwnerOption == OwnerDefaultOption.UseOwner)
			{
				DoDestroyChildren(Owner);
			}
			else
			{
				DoDestroyChildren(gameObject.GameObject.Value);
			}
			
			Finish();
		}

		public void DoDestroyChildren(GameObject go)
		{
			if (go == null)
			{
				return;
			}
			
			foreach (Transform t in go.transform)
			{
				// Destroy only schedules removal for later, so the children stay in the transform
				// while this loop walks it.
				GameObject.Destroy(t.gameObject,delay.Value);
			}
		}
		
	}
}
