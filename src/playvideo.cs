/*
 * Plays bundled movies full screen by number, with wrappers for numbers 0, 1 and 3, and can quit
 * the application.
 */
using UnityEngine;

public class playvideo : MonoBehaviour
{
    public UIPanelManager uiPanelManager;
    public UIPanel uiPanelVideo;

    public virtual void verVideo (object numero)
    {
        Debug.Log(("Intentamos ver:" + numero));
        // The file name is "0" plus the number, e.g. 1 becomes "01.mp4" and 10 becomes "010.mp4".
        Handheld.PlayFullScreenMovie((("0" + numero) + ".mp4"), Color.white, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
    }

    public virtual void verVideo0 ()
    {
        verVideo(0);
    }

    public virtual void verVideo1 ()
    {
        verVideo(1);
    }

    public virtual void verVideo3 ()
    {
        verVideo(3);
    }

    public virtual void salirApp ()
    {
        Application.Quit();
    }

}
