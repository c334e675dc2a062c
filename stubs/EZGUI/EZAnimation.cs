// Stand-in for EZ GUI's EZAnimation (modes, interpolators, delegates) and the component that runs the animations each frame.
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation
{
    public enum ANIM_MODE { To, FromTo }
    public delegate float Interpolator(float time, float start, float delta, float duration);
    public delegate void CompletionDelegate(EZAnimation anim);

    // Frame times add up in floats; an end this close counts as reached.
    const float Eps = 0.0001f;

    ANIM_MODE mode;
    Color start, end;
    Interpolator interpolator;
    float duration, delay, startTime;
    bool begun;
    CompletionDelegate startDelegate, completedDelegate;

    // Host side: true from Do until the animation ends or is stopped.
    public bool Running { get; private set; }

    protected abstract bool TargetAlive { get; }
    protected abstract Color TargetColor { get; set; }

    protected void Begin(ANIM_MODE mode, Color start, Color end, Interpolator interp, float duration, float delay,
        CompletionDelegate startDel, CompletionDelegate del)
    {
        this.mode = mode; this.start = start; this.end = end;
        interpolator = interp ?? linear;
        this.duration = Mathf.Max(duration, 0f); this.delay = Mathf.Max(delay, 0f);
        startDelegate = startDel; completedDelegate = del;
        startTime = Time.time;
        if (mode == ANIM_MODE.FromTo && TargetAlive) TargetColor = start;
        Running = true;
        EZAnimator.Add(this);
    }

    // Ends the animation where it is; its completion delegate is never called.
    public void Stop()
    {
        Running = false;
        EZAnimator.Remove(this);
    }

    // Runs one frame; false once the animation is over.
    internal bool Step()
    {
        if (!Running) return false;
        if (!TargetAlive) { Running = false; return false; }
        float t = Time.time - startTime - delay;
        if (t < -Eps) return true;
        if (!begun)
        {
            begun = true;
            if (mode == ANIM_MODE.To) start = TargetColor;
            if (startDelegate != null) startDelegate(this);
            if (!Running) return false;
        }
        if (t >= duration - Eps)
        {
            TargetColor = end;
            Running = false;
            if (completedDelegate != null) completedDelegate(this);
            return false;
        }
        t = Mathf.Max(t, 0f);
        TargetColor = new Color(interpolator(t, start.r, end.r - start.r, duration),
            interpolator(t, start.g, end.g - start.g, duration),
            interpolator(t, start.b, end.b - start.b, duration),
            interpolator(t, start.a, end.a - start.a, duration));
        return true;
    }

    static float linear(float t, float b, float c, float d) { return c * t / d + b; }

    public static float sinusInOut(float t, float b, float c, float d)
    {
        return -c / 2f * (Mathf.Cos(Mathf.PI * t / d) - 1f) + b;
    }

    public static float expOut(float t, float b, float c, float d)
    {
        if (t >= d) return b + c;
        return c * (1f - Mathf.Pow(2f, -10f * t / d)) + b;
    }

    public static float expInOut(float t, float b, float c, float d)
    {
        if (t <= 0f) return b;
        if (t >= d) return b + c;
        t /= d / 2f;
        if (t < 1f) return c / 2f * Mathf.Pow(2f, 10f * (t - 1f)) + b;
        return c / 2f * (2f - Mathf.Pow(2f, -10f * (t - 1f))) + b;
    }
}

// Runs every EZAnimation once a frame; made on first use on its own object, kept across level loads.
public class EZAnimator : MonoBehaviour
{
    static EZAnimator instance;
    readonly List<EZAnimation> running = new List<EZAnimation>();

    internal static void Add(EZAnimation anim)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("EZAnimator");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<EZAnimator>();
        }
        instance.running.Add(anim);
    }

    internal static void Remove(EZAnimation anim)
    {
        if (instance != null) instance.running.Remove(anim);
    }

    void Update()
    {
        // A delegate may start or stop animations; those started now run from the next frame.
        foreach (EZAnimation anim in running.ToArray())
            if (!anim.Step()) running.Remove(anim);
    }
}
