// Stand-in for PlayMaker's variables: FsmVariables and the named variable types FsmInt, FsmFloat, FsmString, FsmObject, FsmGameObject.
using System.Collections.Generic;
using UnityEngine;

public class FsmVariables
{
    readonly Dictionary<string, NamedVariable> variables = new Dictionary<string, NamedVariable>();

    // Each getter returns the variable of that name, made with its default value on first access.
    public FsmInt GetFsmInt(string name) { return Get<FsmInt>(name); }
    public FsmFloat GetFsmFloat(string name) { return Get<FsmFloat>(name); }
    public FsmGameObject GetFsmGameObject(string name) { return Get<FsmGameObject>(name); }

    T Get<T>(string name) where T : NamedVariable, new()
    {
        string key = typeof(T).Name + "/" + name;
        NamedVariable variable;
        if (!variables.TryGetValue(key, out variable))
        {
            variable = new T { Name = name };
            variables[key] = variable;
        }
        return (T)variable;
    }
}

public abstract class NamedVariable
{
    public string Name = "";
    public bool UseVariable;

    // A variable slot left unassigned: set to use a variable but given no name.
    public bool IsNone { get { return UseVariable && string.IsNullOrEmpty(Name); } }
}

public class FsmInt : NamedVariable { public int Value; }

public class FsmFloat : NamedVariable
{
    public float Value;
    public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
}

public class FsmString : NamedVariable { public string Value = ""; }

public class FsmObject : NamedVariable { public Object Value; }

public class FsmGameObject : NamedVariable { public GameObject Value; }
