// Stand-in for PlayMaker's PlayMakerFSM and PlayMakerGlobals: a state machine component and the global variables.
using System.Collections.Generic;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    // Host side: every event sent to this state machine, in order.
    public List<string> sentEvents = new List<string>();
    FsmVariables variables;

    // This machine's own variables (a copy made by Instantiate gets new ones).
    public FsmVariables FsmVariables
    {
        get { return variables ?? (variables = new FsmVariables()); }
    }

    public void SendEvent(string eventName)
    {
        sentEvents.Add(eventName);
    }
}

public class PlayMakerGlobals
{
    static PlayMakerGlobals instance;
    static bool resetRegistered;

    public static PlayMakerGlobals Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayMakerGlobals();
                if (!resetRegistered) EngineHost.resetters.Add(Reset);
                resetRegistered = true;
            }
            return instance;
        }
    }

    public FsmVariables Variables { get; } = new FsmVariables();

    // Host side: start again with no global variables (EngineHost.Reset does it too).
    public static void Reset() { instance = null; }
}
