using UnityEngine;

public class ballsound : MonoBehaviour
{
    public AudioClip collisionSound;
    public AudioClip collisionPared;
    /// <summary>
    /// Counts sounds played since the last reset. Values 0, 1 and 2 give volumes 0.7, 0.4 and 0.2,
    /// so each ball is heard at most three times.
    /// </summary>
    private byte play = 0;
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
        // After a loss, volumeUp resets the counter on every hit, so sounds keep playing at full
        // volume.
        if (volumeUp)
            play = 0;
        if (collision.collider.name.StartsWith("Bola"))
            audio.clip = collisionSound;
        else
            audio.clip = collisionPared;
        if (play == 1)
        {
            audio.volume = 0.4f;
        } else
        {
            if (play == 2)
            {
                audio.volume = 0.2f;
            } else
            {
                if (play == 0)
                {
                    audio.volume = 0.7f;
                } else
                {
                    // Any count past 2 is pinned to 5, which fails the play check below.
                    play = 5;
                }
            }
        }
        audio.pitch = 1f + Random.Range(-PitchRandomness, PitchRandomness);
        // The counter only advances when a sound actually starts.
        if (!audio.isPlaying && play <= 2)
        {
            play++;
            audio.Play();
        }
    }

}
