/*
 * PlayMaker action that plays an audio clip once on the owner GameObject through iTween's Stab,
 * with a set volume and delay and a pitch randomized around a target. OnEnter hands the target to
 * the base iTween bookkeeping, starts the Stab and finishes at once. OnExit passes the same target
 * back to the base class. The start and completion callbacks are named by string and get itweenID
 * as their parameter.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("iTween")]
	[Tooltip("Plays an AudioClip once based on supplied volume and pitch and following any delay. AudioSource is optional as iTween will provide one.")]
	public class iTweenStab : iTweenFsmAction {

		[RequiredField]
		public FsmOwnerDefault gameObject;

		[Tooltip("iTween ID. If set you can use iTween Stop action to stop it by its id.")]
		
		
		public FsmString id;

		[Tooltip("Sonido que sonar?? una vez.")]
		[RequiredField]
		[ObjectType(typeof(UnityEngine.AudioClip))]
		public FsmObject oneShotClip;
		
		[Tooltip("Target level of volume.")]
		[HasFloatSlider(0f, 1f)]
		public FsmFloat volume;		
		
		[Tooltip("The time in seconds the sound will wait before beginning.")]
		public FsmFloat delay;
		
		[Tooltip("Target pitch")]
		public FsmFloat pitch;
		
		[Tooltip("Variaci??n Pitch Aleatoria")]
		public FsmFloat ramdonPitch;

		public iTweenStab() { }
		
		public override void Reset() {
			base.Reset ();
			// Marking id as variable-backed lets it read as None until a variable is chosen, so
			// DoiTween then sends an empty name.
			id = new FsmString{UseVariable = true};
			volume = 1f;
			delay = 0f;
			pitch = 1f;
			ramdonPitch = 0f;
			oneShotClip = null;
		}
		
		public override void OnEnter() {
			OnEnteriTween(gameObject);
			DoiTween();
			// Finish runs right after the Stab starts, so the state does not wait for the sound to
			// end.
			Finish();
		}
		
		public override void OnExit () {
			OnExitiTween(gameObject);
		}
		void DoiTween() {
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			// With no target nothing plays, but OnEnter still calls Finish.
			if (go == null) {
				return;
			}
			// Random.Range on floats spans both bounds, so pitch 1 with ramdonPitch 0.2 gives a
			// value from 0.8 to 1.2. A ramdonPitch of 0 leaves pitch unchanged.
			float p = pitch.Value+Random.Range(-ramdonPitch.Value,ramdonPitch.Value);
			// The `as` cast yields null when the stored object is not an AudioClip.
			AudioClip audioClip = this.oneShotClip.Value as AudioClip;
			itweenType = "Stab";
			// A delay left as None is sent as 0 seconds.
			iTween.Stab(go, iTween.Hash("audioclip",audioClip
			                                  ,"name", !id.IsNone ? id.Value : string.Empty
			                                  ,"delay", !delay.IsNone ? delay.Value : 0f
			                                  ,"volume", volume.Value
			                            	  ,"pitch", p
			                                  ,"oncomplete","iTweenOnComplete"
			                                  ,"oncompleteparams",itweenID
			                            	  ,"onstart","iTweenOnStart"
			                            	  ,"onstartparams",itweenID));
		}
	}
}
