/*
 * Runs a Simon-style memory game over the child objects of this board: each child becomes a box
 * with an index, a random sequence of box indices is played back with sound, and reported presses
 * are checked against it in order. startGame resets the state and calls addChallenge, which raises
 * the level, extends the sequence and starts playSequence as a coroutine. sequenceCheck advances
 * on each match, runs gameOver on a mismatch and runs success once a full round is matched, and
 * success calls addChallenge again. Outcomes go to a PlayMaker state machine as named events, and
 * the static wait flag is set while playback or transitions run.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public class BoardControl : MonoBehaviour
{
    public AudioClip choiceSound;
    public AudioClip countSound;
    public AudioClip failSound;
    public AudioClip successSound;
    public AudioClip demoSound;
    /// <summary>
    /// Holds boxed int box indices; only the first level entries are played and checked.
    /// </summary>
    Array sequenceArray = new Array();
    /// <summary>
    /// Box GameObjects in child order, so a box's position here equals the id sent to it in Awake.
    /// </summary>
    Array boxArray = new Array();
    int level;
    int sequenceAttempt;
    float delayTime = 0.5f;
    bool gamePlaying = true;
    public GUIStyle style;
    public PlayMakerFSM m_controlador;
    [System.NonSerialized]
    public static bool wait = true;

    public virtual void comenzarJuego ()
    {
        startGame();
    }

    public virtual void Update ()
    {
        RaycastHit hit;
        // Turns each new touch into an OnMouseDown message on whatever collider it hits, so touch
        // input reaches the same handler as a mouse click.
        for (int i = 0; i < Input.touchCount; i++)
        {
            Ray ray;
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                if (Physics.Raycast(ray, out hit))
                {
                    hit.transform.gameObject.SendMessage("OnMouseDown");
                }
            }
        }
    }

    public virtual void Awake ()
    {
        // The index is both the box's position in boxArray and the id it receives, which
        // sequenceCheck later compares against.
        int index = 0;
        foreach (Transform child in transform)
        {
            boxArray.Push(child.gameObject);
            child.SendMessage("setId", index);
            index++;
        }
    }

    public virtual void inicilizarJuego ()
    {
        for (int i = 0; i < boxArray.length; i++)
        {
            var box = ((GameObject) (boxArray[i]));
            box.SendMessage("stopGame");
        }
    }

    public virtual void startGame ()
    {
        gamePlaying = true;
        level = 0;
        // A fresh sequence each game, so a restart never replays old indices.
        sequenceArray = new Array();
        addChallenge();
    }

    public virtual void addChallenge ()
    {
        if (gamePlaying)
        {
            level++;
            sequenceAttempt = 0;
            addSequence();
            StartCoroutine(playSequence());
            // Set after StartCoroutine; the coroutine's first step runs before this line, but wait
            // is only cleared after its last yield, so it stays true during playback.
            wait = true;
        }
    }

    public virtual void addSequence ()
    {
        // Appends level new indices on every call, e.g. after level 3 the array holds 1+2+3 = 6
        // entries, of which indices 0 to 2 are used.
        for (int i = 0; i < level; i++)
            sequenceArray.Push(Random.Range(0, boxArray.length));
    }

    public virtual IEnumerator playSequence ()
    {
        for (int i = 0; i < level; i++)
            if (gamePlaying)
            {
                int boxId = ((int) (sequenceArray[i]));
                GameObject caja = ((GameObject) (boxArray[boxId]));
                caja.SendMessage("depress");
                // Pitch cycles over four values by box id, e.g. box 6 gives 0.7 + 6 % 4 / 10 =
                // 0.9.
                audio.pitch = 0.7f + ((float) (boxId % 4)) / 10;
                audio.PlayOneShot(demoSound);
                yield return new WaitForSeconds(delayTime);
            }
        wait = false;
    }

    public virtual void sequenceCheck ( int attempt  )
    {
        if (gamePlaying)
        {
            // sequenceAttempt is the position of the next expected index within the current round.
            if (((int) (sequenceArray[sequenceAttempt])) == attempt)
            {
                int id = ((int) (sequenceArray[sequenceAttempt]));
                float pitchOffset = ((float) (id % 4)) / 10;
                audio.pitch = 0.7f + pitchOffset;
                audio.PlayOneShot(choiceSound);
                sequenceAttempt++;
            } else
            {
                // gameOver clears gamePlaying, so later presses and pending addChallenge calls are
                // ignored.
                StartCoroutine(gameOver());
                m_controlador.SendEvent("Error Simon");
            }
            // Reached after the last correct press of the round, e.g. at level 3 the third match
            // makes sequenceAttempt 3.
            if (sequenceAttempt == level)
            {
                StartCoroutine(success());
                m_controlador.SendEvent("Acierto Simon");
            }
        }
    }

    public virtual IEnumerator success ()
    {
        if (gamePlaying)
        {
            // Set before the delays so the gap before the next round is marked as busy.
            wait = true;
            yield return new WaitForSeconds(0.4f);
            flash();
            yield return new WaitForSeconds(1.2f);
            addChallenge();
        }
    }

    public virtual void flash ()
    {
        for (int i = 0; i < boxArray.length; i++)
        {
            var box = ((GameObject) (boxArray[i]));
            // Red, green and blue of 3 push the color above full brightness for 0.3 s before the
            // delayed blue tween.
            Hashtable flashTable = new Hashtable() {
				{
					"r",
					3
				},
				{
					"g",
					3
				},
				{
					"b",
					3
				},
				{
					"time",
					0.3f
				}
			};
            iTween.ColorTo(box, flashTable);
            Hashtable blueTable = new Hashtable() {
				{
					"r",
					0.202f
				},
				{
					"g",
					0.528f
				},
				{
					"b",
					0.877f
				},
				{
					"delay",
					0.5f
				},
				{
					"time",
					0.3f
				}
			};
            iTween.ColorTo(box, blueTable);
            box.SendMessage("volverAColorOriginal");
        }
    }

    public virtual IEnumerator gameOver ()
    {
        if (gamePlaying)
        {
            audio.pitch = 0.7f;
            audio.PlayOneShot(failSound);
            // Cleared before the animations so any success or addChallenge still pending stops at
            // its gamePlaying check.
            gamePlaying = false;
            wait = true;
            Hashtable shakeTable = new Hashtable() {
				{
					"z",
					-0.2f
				},
				{
					"time",
					0.8f
				}
			};
            iTween.ShakePosition(this.gameObject, shakeTable);
            for (int i = 0; i < boxArray.length; i++)
            {
                var box = ((GameObject) (boxArray[i]));
                Hashtable redTable = new Hashtable() {
					{
						"r",
						1
					},
					{
						"time",
						2
					}
				};
                iTween.ColorTo(box, redTable);
            }
            yield return new WaitForSeconds(2);
            flash();
        }
    }

    /// <summary>
    /// Ends the game from outside the round flow: stops play, tells every box to stop and reports
    /// the end event.
    /// </summary>
    public virtual void finJuego ()
    {
        gamePlaying = false;
        wait = true;
        for (int i = 0; i < boxArray.length; i++)
        {
            var box = ((GameObject) (boxArray[i]));
            box.SendMessage("stopGame");
        }
        m_controlador.SendEvent("Terminar Juego");
    }

}
