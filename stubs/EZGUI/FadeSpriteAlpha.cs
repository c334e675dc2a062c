// Stand-in for EZ GUI's FadeSpriteAlpha and FadeTextAlpha: colour fades of a sprite or a text.
using UnityEngine;

public class FadeSpriteAlpha : EZAnimation
{
    SpriteRoot sprite;

    protected override bool TargetAlive { get { return sprite != null; } }
    protected override Color TargetColor { get { return sprite.color; } set { sprite.color = value; } }

    public static FadeSpriteAlpha Do(SpriteRoot sprite, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay,
        CompletionDelegate startDel, CompletionDelegate del)
    {
        return Do(sprite, mode, sprite != null ? sprite.color : dest, dest, interp, dur, delay, startDel, del);
    }

    public static FadeSpriteAlpha Do(SpriteRoot sprite, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float dur, float delay,
        CompletionDelegate startDel, CompletionDelegate del)
    {
        FadeSpriteAlpha anim = new FadeSpriteAlpha { sprite = sprite };
        anim.Begin(mode, start, dest, interp, dur, delay, startDel, del);
        return anim;
    }
}

public class FadeTextAlpha : EZAnimation
{
    SpriteText text;

    protected override bool TargetAlive { get { return text != null; } }
    protected override Color TargetColor { get { return text.color; } set { text.color = value; } }

    public static FadeTextAlpha Do(SpriteText text, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay,
        CompletionDelegate startDel, CompletionDelegate del)
    {
        return Do(text, mode, text != null ? text.color : dest, dest, interp, dur, delay, startDel, del);
    }

    public static FadeTextAlpha Do(SpriteText text, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float dur, float delay,
        CompletionDelegate startDel, CompletionDelegate del)
    {
        FadeTextAlpha anim = new FadeTextAlpha { text = text };
        anim.Begin(mode, start, dest, interp, dur, delay, startDel, del);
        return anim;
    }
}
