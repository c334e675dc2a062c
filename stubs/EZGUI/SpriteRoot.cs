// Stand-in for EZ GUI / SpriteManager's sprite classes: SpriteRoot, AutoSpriteBase, PackedSprite and their animations.
using System.Collections.Generic;
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
    // The sprite's tint; the fades change it.
    public Color color = Color.white;
}

// A named sprite animation of a number of frames.
public class UVAnimation
{
    public string name;
    public int frameCount;
    public float framerate = 15f;
    public bool loop = true;

    public UVAnimation(string name, int frameCount) { this.name = name; this.frameCount = frameCount; }

    public int GetFrameCount() { return frameCount; }
}

public class AutoSpriteBase : SpriteRoot
{
    // Host side: the animations this sprite has, the one shown, its frame and whether it is playing.
    public List<UVAnimation> animations = new List<UVAnimation>();
    public UVAnimation CurrentAnim { get; private set; }
    public int CurrentFrame { get; private set; }
    public bool IsAnimating { get; private set; }
    float frameTimer;

    public UVAnimation AddAnim(string name, int frames)
    {
        UVAnimation anim = new UVAnimation(name, frames);
        animations.Add(anim);
        return anim;
    }

    public UVAnimation GetAnim(string name)
    {
        foreach (UVAnimation anim in animations)
            if (anim.name == name) return anim;
        return null;
    }

    // Shows the given frame of the named (or index-th) animation and plays on from there.
    public void PlayAnim(string name, int frame)
    {
        UVAnimation anim = GetAnim(name);
        if (anim == null) Debug.Log("Sprite \"" + this.name + "\" has no animation \"" + name + "\"");
        else Play(anim, frame);
    }

    public void PlayAnim(int index, int frame)
    {
        if (index < 0 || index >= animations.Count) Debug.Log("Sprite \"" + name + "\" has no animation " + index);
        else Play(animations[index], frame);
    }

    void Play(UVAnimation anim, int frame)
    {
        CurrentAnim = anim;
        CurrentFrame = System.Math.Max(0, System.Math.Min(frame, anim.frameCount - 1));
        frameTimer = 0f;
        IsAnimating = true;
    }

    // Holds the frame shown.
    public void PauseAnim() { IsAnimating = false; }

    protected virtual void Update()
    {
        if (!IsAnimating || CurrentAnim == null || CurrentAnim.frameCount < 1 || CurrentAnim.framerate <= 0f) return;
        frameTimer += Time.deltaTime;
        float frameTime = 1f / CurrentAnim.framerate;
        while (IsAnimating && frameTimer >= frameTime)
        {
            frameTimer -= frameTime;
            if (CurrentFrame + 1 < CurrentAnim.frameCount) CurrentFrame++;
            else if (CurrentAnim.loop) CurrentFrame = 0;
            else IsAnimating = false;
        }
    }
}

public class PackedSprite : AutoSpriteBase
{
}
