/*
 * A side-scrolling runner. The character is pushed right at a fixed speed, jumps on a mouse click
 * or Space, and the camera follows its x position. Touching an egg (hitEgg) stops the run and
 * starts a chain of Invoke calls: putQ shows that egg's three answers, playSound plays the correct
 * item's voice, and click turns on answering once the clip ends. A right answer hides the group,
 * moves counter on and resumes running through continueTravel. Falling below a set height respawns
 * the runner at the last flag it passed, and passing x 264.4 plays a final run and opens the star
 * screen with badClicks.
 */
using DG.Tweening;
using EduSoft.Game;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface.Navigation;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

public class JepuRuning : MonoBehaviour
{

    public ScalingBar bar;
    public Animator jepu;
    public GameObject poofEffect, goodEffect, soundReplay;
    public float jumpForce;
    public GameObject groundHolder;

    [ReadOnly] public float cameraOffset;
    [ReadOnly] public bool dead, stopped;
    public float speed = 4;
    /// <summary>
    /// Each ansGr array holds the three answer objects for one egg. Start pairs allAnsGr[i] with
    /// eggs[i], so eggs needs at least as many entries as there are groups.
    /// </summary>
    public GameObject[] ansGr0 = new GameObject[3], ansGr1 = new GameObject[3], ansGr2 = new GameObject[3], ansGr3 = new GameObject[3], ansGr4 = new GameObject[3], ansGr5 = new GameObject[3], eggs = new GameObject[6], flags = new GameObject[5];

    List<GameObject[]> allAnsGr = new List<GameObject[]>();

    /// <summary>
    /// The y position the runner is snapped to when stopping at each egg, indexed the same way as
    /// eggs.
    /// </summary>
    float[] jepuY = new float[] { -0.8821608f, -0.8821602f, -0.8821602f, -3.208706f, 0.4078398f, -3.208706f };

    bool canJump = true;

    public AudioClip bg, jumpFX, fallFX, hitFX;

    public AudioClip[] goodS = new AudioClip[1], badS = new AudioClip[1], itemS = new AudioClip[14];

    Tween tweenRun;
    Collider2D[] grounds;
    Rigidbody2D body;

    bool canClick = false;

    /// <summary>
    /// Answer objects already picked wrongly. Later clicks on them are ignored, so each costs one
    /// penalty.
    /// </summary>
    List<GameObject> clickedAlready = new List<GameObject>();

    Randomizer corItemRand = new Randomizer(0, 13), eggColorRand = new Randomizer(0, 7);

    /// <summary>
    /// Child index of the correct item, also used as the index into itemSounds.
    /// </summary>
    int corItemNr = 0;

    /// <summary>
    /// Index of the current egg and answer group. It only advances on a right answer.
    /// </summary>
    int counter = 0;

    SoundManager sManager;
    SoundClip bgClip, jumpFXClip, fallFXClip, hitFXClip;
    SoundClip[] goodSounds = new SoundClip[1], badSounds = new SoundClip[1], itemSounds = new SoundClip[14];

    AudibleSound curSound = null;

    /// <summary>
    /// Flags whose respawn has already cost a penalty.
    /// </summary>
    List<GameObject> alreadyFallen = new List<GameObject>();
    int badClicks = 0;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        jumpFXClip = sManager.addSound(jumpFX, "SFX");
        fallFXClip = sManager.addSound(fallFX, "SFX");
        hitFXClip = sManager.addSound(hitFX, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = .126f;
        sManager.Play(bgClip).loop = true;
        bar.precentage = 0;
        for (int i = 0; i < itemS.Length; i++)
        {
            itemSounds[i] = sManager.addSound(itemS[i], "VOICE");
        }
        for (int i = 0; i < goodS.Length; i++)
        {
            goodSounds[i] = sManager.addSound(goodS[i], "VOICE");
        }
        for (int i = 0; i < badS.Length; i++)
        {
            badSounds[i] = sManager.addSound(badS[i], "VOICE");
        }

        soundReplay.AddComponent<MouseEventSystem>().MouseEvent += replaySound;

        allAnsGr.Add(ansGr0);
        allAnsGr.Add(ansGr1);
        allAnsGr.Add(ansGr2);
        allAnsGr.Add(ansGr3);
        allAnsGr.Add(ansGr4);
        allAnsGr.Add(ansGr5);

        for (int i = 0; i < allAnsGr.Count; i++)
        {
            for (int j = 0; j < allAnsGr[i].Length; j++)
            {
                // Answers start at zero scale and stay invisible until putQ scales up the current
                // group.
                allAnsGr[i][j].transform.localScale = Vector3.zero;
                allAnsGr[i][j].AddComponent<MouseEventSystem>().MouseEvent += checkItem;
            }
            eggs[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)eggColorRand.getRandom();
        }

        grounds = groundHolder.GetComponentsInChildren<Collider2D>();
        // Stores the camera's horizontal distance from the runner, which Update keeps constant.
        cameraOffset = Camera.main.transform.position.x - jepu.gameObject.transform.position.x;
        body = jepu.gameObject.GetComponent<Rigidbody2D>();
    }

    private void replaySound(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            if (curSound != null)
            {
                curSound.Stop();
            }
            curSound = sManager.Play(itemSounds[corItemNr]);
        }
    }

    private void addJumpForce()
    {
        // canJump is cleared here and set again only by backToWalk, so the runner cannot jump
        // again in mid-air.
        if (canJump)
        {
            body.AddForce(new Vector2(0, jumpForce));
            Debug.Log("jump");
            jepu.Play("jump_jepu");
            sManager.Play(jumpFXClip);
            canJump = false;
        }
    }

    public void backToWalk()
    {
        // While dead the fall animation is kept, and no new jump is allowed.
        if (dead)
        {
            return;
        }
        jepu.Play("run_jepu");
        canJump = true;
    }

    private bool grounded()
    {
        foreach (Collider2D c in grounds)
        {
            if (jepu.gameObject.GetComponentInChildren<PolygonCollider2D>().IsTouching(c))
            {
                return true;
            }
        }
        return false;
    }

    public void hitSuni(GameObject curSuni)
    {
        // Shows a poof where the object was and removes it. No penalty is counted.
        Instantiate(poofEffect).transform.position = curSuni.transform.position;
        sManager.Play(hitFXClip);
        Destroy(curSuni);
        Debug.Log("not ok");
    }

    GameObject currentEggStop;

    public void hitEgg(GameObject curEgg)
    {
        jepu.Play("idle_question_jepu");
        curEgg.GetComponent<BoxCollider2D>().enabled = false;
        // Making the body kinematic switches off gravity, so the snapped y below holds while the
        // question is shown.
        jepu.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
        // curEgg must be an entry of eggs, because the index is used directly in jepuY.
        int eggIndex = System.Array.IndexOf(eggs, curEgg);
        jepu.gameObject.transform.position = new Vector3(jepu.gameObject.transform.position.x, jepuY[eggIndex], 0);
        currentEggStop = curEgg;
        Invoke("putQ", .5f);
    }

    private void putQ()
    {
        jepu.Play("idle_question_jepu");
        currentEggStop.GetComponent<BoxCollider2D>().enabled = false;
        // The correct item comes from corItemRand. Two distractors are drawn from a separate
        // Randomizer, and each is redrawn while it equals the correct value, so neither matches
        // the answer.
        corItemNr = corItemRand.getRandom();
        List<int> randInts = new List<int>();
        randInts.Add(corItemNr);
        Randomizer itemRand = new Randomizer(1, 13);
        for (int i = 0; i < 2; i++)
        {
            int nr = itemRand.getRandom();
            while (nr == corItemNr)
            {
                nr = itemRand.getRandom();
            }
            randInts.Add(nr);
        }
        // Shuffling the three values changes which slot holds the correct item.
        ArrayUtils.randomizeList(ref randInts);
        for (int i = 0; i < allAnsGr[counter].Length; i++)
        {
            allAnsGr[counter][i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)randInts[i];
            // Each answer scales in over 0.05 s, and each is delayed 0.05 s more than the one
            // before, so they appear one after another.
            allAnsGr[counter][i].transform.DOScale(new Vector3(1, 1, 0), .05f).SetEase(Ease.Linear).SetDelay(.05f * i);
        }

        for (int i = 0; i < allAnsGr[counter].Length; i++)
        {
            if (allAnsGr[counter][i].GetComponent<ObjectSequence>().CurrentChildIndex == corItemNr)
            {
                Debug.Log(allAnsGr[counter][i].gameObject.GetComponent<ObjectSequence>().CurrentChild.name);
            }
        }
        Invoke("playSound", .5f);
    }

    private void playSound()
    {
        // Answering is switched on only after the played clip's length has passed, so a pick
        // cannot happen during the prompt.
        Invoke("click", sManager.Play(itemSounds[corItemNr]).Sound.Length);
    }

    private void click()
    {
        canClick = true;
    }

    private void checkItem(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick && !clickedAlready.Contains(target))
        {
            Randomizer goodSoundRand = new Randomizer(goodSounds);
            int goodSoundNr = goodSoundRand.getRandom();
            // A right pick hides this egg and its answers. It then waits one second before
            // continueTravel so the hide tweens can finish. canClick is cleared so no more picks
            // land before the next egg.
            if (target.GetComponent<ObjectSequence>().CurrentChildIndex == corItemNr)
            {
                Debug.Log("ok");
                sManager.Play(goodSounds[goodSoundNr]);
                Instantiate(goodEffect).transform.position = eggs[counter].transform.position;
                eggs[counter].transform.DOScale(Vector3.zero, .05f).SetEase(Ease.Linear);
                for (int i = 0; i < allAnsGr[counter].Length; i++)
                {
                    allAnsGr[counter][i].transform.DOScale(Vector3.zero, .05f).SetEase(Ease.Linear).SetDelay(.05f * i);
                }
                jepu.Play("idle_question_jepu");
                Invoke("continueTravel", 1);
                canClick = false;
                counter++;
                return;
            }
            Debug.Log("not ok");
            // A wrong pick adds a penalty and plays the bad-question animation. The round stays
            // open for another try.
            clickedAlready.Add(target);
            badClicks++;
            jepu.Play("bad_question_jepu");
            sManager.Play(badSounds[goodSoundNr]);
        }
    }

    private void continueTravel()
    {
        stopped = false;
        jepu.Play("run_jepu");
        jepu.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
    }

    private void Update()
    {
        if (dead)
        {
            return;
        }
        if (!stopped)
        {
            // Jump input is read only while running. During a question stop, clicks go to
            // checkItem instead.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2) || Input.GetKeyDown(KeyCode.Space))
            {
                addJumpForce();
            }
        }

        // Progress is the share of the 264.4 finish distance. For example, x = 132.2 gives 50.
        bar.precentage = body.transform.position.x / 264.4f * 100;

        Camera.main.transform.position = new Vector3(jepu.gameObject.transform.position.x + cameraOffset, Camera.main.transform.position.y, Camera.main.transform.position.z);
        // Dropping below y -3.4 counts as a fall. Setting dead freezes Update and LateUpdate until
        // the respawn half a second later.
        if (body.transform.position.y < -3.4f)
        {
            jepu.Play("fall_jepu");
            sManager.Play(fallFXClip);
            dead = true;
            Invoke("replayFromBegining", .5f);
        }

        // Setting both dead and stopped stops LateUpdate from overriding velocity while finalRun's
        // tween moves the body.
        if (body.transform.position.x > 264.4f)
        {
            dead = true;
            stopped = true;
            finalRun();
        }
    }

    private void finalRun()
    {
        // Snaps the runner to ground height and tweens it to x 276 over 2.3 s. The end screen is
        // scheduled just after the tween ends.
        body.transform.position = new Vector3(body.transform.position.x, -3.208706f, 0);
        jepu.Play("run_jepu");
        body.transform.DOMove(new Vector3(276, body.transform.position.y, 0), 2.3f, false).SetEase(Ease.Linear);
        Invoke("endGameGood", 2.35f);
    }

    private void endGameGood()
    {
        Debug.Log("GOOD END");
        // 17 is passed as the total, together with the penalty count.
        StarCounter.setAnswers(17, badClicks);
        Navigator.getInstance().LoadLevel("StarsView");
        jepu.Play("idle_question_jepu");
    }

    private void replayFromBegining()
    {
        Debug.Log("restart");
        // Finds the flag pair that brackets the runner's x and respawns at the lower flag at y
        // -3.17. For example, an x between flags[1] and flags[2] respawns at flags[1]. The last
        // flag has no upper bound. If x is not beyond flags[0], nothing matches and dead stays
        // true.
        for (int i = 0; i < flags.Length; i++)
        {
            if (i + 1 < flags.Length)
            {
                if (jepu.gameObject.transform.position.x > flags[i].transform.position.x && jepu.gameObject.transform.position.x < flags[i + 1].transform.position.x)
                {
                    jepu.transform.position = new Vector3(flags[i].transform.position.x, -3.17f, 0);
                    dead = false;
                    canJump = true;
                    continueTravel();
                    // A fall counts as a penalty only the first time the runner respawns at a
                    // given flag.
                    if (!alreadyFallen.Contains(flags[i]))
                    {
                        alreadyFallen.Add(flags[i]);
                        badClicks++;
                    }
                }
            }
            else
            {
                if (jepu.gameObject.transform.position.x > flags[i].transform.position.x)
                {
                    jepu.transform.position = new Vector3(flags[i].transform.position.x, -3.17f, 0);
                    dead = false;
                    canJump = true;
                    continueTravel();
                    if (!alreadyFallen.Contains(flags[i]))
                    {
                        alreadyFallen.Add(flags[i]);
                        badClicks++;
                    }
                }
            }
        }
    }

    private void LateUpdate()
    {
        if (dead)
        {
            return;
        }
        if (!stopped)
        {
            // Sets the horizontal speed every frame but keeps the vertical velocity from gravity
            // and jumps. The tilt is clamped to ±25 degrees.
            body.velocity = new Vector2(speed, body.velocity.y);
            body.rotation = Mathf.Clamp(body.rotation, -25, 25);
        }
        else
        {
            body.velocity = Vector3.zero;
        }
    }

}
