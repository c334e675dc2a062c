/*
 * Plays a collision sound with a randomized pitch, picking the ball clip when the other collider's
 * name starts with "Bola" and the wall clip otherwise. playCount lowers the volume over the first
 * three plays, 0.7, 0.4 and then 0.2, and stops further plays after that. The static volumeUp
 * flag, cleared in Start, resets the count on every collision while it is set.
 */
using UnityEngine;

public class ballsound : MonoBehaviour
{
    public AudioClip collisionSound;
    public AudioClip collisionPared;
    private byte playCount = 0;
    // Random variance of the pitch
    const float PitchRandomness = 0.12f;
    [System.NonSerialized]
    public static bool volumeUp;

    void  Start ()
    {
        volumeUp = false;
    }

    void  OnCollisionEnter ( Collision collision  )
    {
        if (volumeUp)
            playCount = 0;
        if (collision.collider.name.StartsWith("Bola"))
            audio.clip = collisionSound;
        else
            audio.clip = collisionPared;
        if (playCount == 1)
        {
            audio.volume = 0.4f;
        } else
        {
            if (playCount == 2)
            {
                audio.volume = 0.2f;
            } else
            {
                if (playCount == 0)
                {
                    audio.volume = 0.7f;
                } else
                {
                    // Past the third play the count is pinned at 5, which fails the play condition
                    // below.
                    playCount = 5;
                }
            }
        }
        // Pitch falls between 0.88 and 1.12.
        audio.pitch = 1f + Random.Range(-PitchRandomness, PitchRandomness);
        if (!audio.isPlaying && playCount <= 2)
        {
            playCount++;
            audio.Play();
        }
    }

}
