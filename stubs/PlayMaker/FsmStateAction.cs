// Stand-in for PlayMaker's action API (namespace HutongGames.PlayMaker): FsmStateAction, Fsm, FsmOwnerDefault and the action attributes.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

    public class FsmOwnerDefault
    {
        public OwnerDefaultOption OwnerOption = OwnerDefaultOption.UseOwner;
        public FsmGameObject GameObject = new FsmGameObject();
    }

    // The state machine running an action; it knows the object that owns it.
    public class Fsm
    {
        public GameObject GameObject;

        public Fsm(GameObject owner) { GameObject = owner; }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null) return null;
            if (ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner) return GameObject;
            return ownerDefault.GameObject == null ? null : ownerDefault.GameObject.Value;
        }
    }

    public abstract class FsmStateAction
    {
        // Host side: whoever runs the action sets its owner (which makes its Fsm) or its Fsm.
        public Fsm Fsm;
        public GameObject Owner
        {
            get { return Fsm == null ? null : Fsm.GameObject; }
            set { Fsm = new Fsm(value); }
        }
        public bool Finished { get; private set; }

        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnExit() { }

        public void Finish() { Finished = true; }
    }

    public enum ActionCategory { GameObject }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public readonly string Category;
        public ActionCategoryAttribute(string category) { Category = category; }
        public ActionCategoryAttribute(ActionCategory category) { Category = category.ToString(); }
    }

    public sealed class TooltipAttribute : Attribute
    {
        public readonly string Text;
        public TooltipAttribute(string text) { Text = text; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ObjectTypeAttribute : Attribute
    {
        public readonly Type ObjectType;
        public ObjectTypeAttribute(Type objectType) { ObjectType = objectType; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HasFloatSliderAttribute : Attribute
    {
        public readonly float MinValue, MaxValue;
        public HasFloatSliderAttribute(float minValue, float maxValue) { MinValue = minValue; MaxValue = maxValue; }
    }
}
