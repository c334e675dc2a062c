// Stand-in for PlayMaker's iTweenFsmAction: the base of actions that start an iTween, and the component that hears the tween's messages.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class iTweenFsmAction : FsmStateAction
    {
        static int lastId;

        public string itweenType = "";
        public int itweenID = -1;
        // Host side: the tween started with itweenID has reported its start / its end.
        public bool tweenStarted, tweenCompleted;

        public override void Reset()
        {
            itweenType = "";
            itweenID = -1;
            tweenStarted = tweenCompleted = false;
        }

        // Gives this run an id and makes the target pass the tween's iTweenOnStart/iTweenOnComplete(id) messages back here.
        protected void OnEnteriTween(FsmOwnerDefault anOwner)
        {
            tweenStarted = tweenCompleted = false;
            itweenID = ++lastId;
            GameObject go = Fsm == null ? null : Fsm.GetOwnerDefaultTarget(anOwner);
            if (go == null) return;
            iTweenFsmEvents events = go.GetComponent<iTweenFsmEvents>();
            if (events == null) events = go.AddComponent<iTweenFsmEvents>();
            events.actions[itweenID] = this;
        }

        // Stops listening to the tween of this run.
        protected void OnExitiTween(FsmOwnerDefault anOwner)
        {
            GameObject go = Fsm == null ? null : Fsm.GetOwnerDefaultTarget(anOwner);
            if (go == null) return;
            iTweenFsmEvents events = go.GetComponent<iTweenFsmEvents>();
            if (events != null) events.actions.Remove(itweenID);
        }

        internal void TweenStarted() { tweenStarted = true; }
        internal void TweenCompleted() { tweenCompleted = true; }
    }

    // Put on a tween's target by iTweenFsmAction: receives the messages the tween sends by SendMessage.
    public class iTweenFsmEvents : MonoBehaviour
    {
        internal readonly Dictionary<int, iTweenFsmAction> actions = new Dictionary<int, iTweenFsmAction>();

        void iTweenOnStart(int id)
        {
            iTweenFsmAction action;
            if (actions.TryGetValue(id, out action)) action.TweenStarted();
        }

        void iTweenOnComplete(int id)
        {
            iTweenFsmAction action;
            if (actions.TryGetValue(id, out action)) action.TweenCompleted();
        }
    }
}
