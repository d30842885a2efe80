/*
 * Runs a two-level selection game: each round lays out objects, voices a target count and kind,
 * lets the player circle objects, and grades them when the check button is pressed. putQLvl1 and
 * putQLvl2 pick corNr, corObj and corColorNr, selector fills allSelected and circles, and
 * checkLvl1 or checkLvl2 grade against those fields. Prompts chain through Invoke by clip length
 * and end in click(), which opens selection; canMakeSound cuts the chain once a round is solved.
 * Four solved rounds switch to level 2, and five more load the stars view with the bad-click
 * count.
 */
using UnityEngine;
using System.Collections.Generic;

using EduUtils.Interface.Navigation;
using System.Linq;
using EduUtils.Sound;
using EduUtils.GameUtil;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Visual;
using EduUtils.Events;
using System;
using EduUtils.Data;


public class MagicLamp : MonoBehaviour
{
    /// <summary>
    /// levels[0] holds the level 1 layout and levels[1] the level 2 layout; the level setup methods
    /// deactivate both, then activate one.
    /// </summary>
    public GameObject[] levels = new GameObject[2];
    /// <summary>
    /// Both object arrays may hold at most ten entries, since initPos and circles are sized ten and
    /// indexed by the same positions; doGameLvl2 also indexes lvl1Objects by lvl2Objects'
    /// positions.
    /// </summary>
    public GameObject[] lvl1Objects = new GameObject[10];
    public GameObject[] lvl2Objects = new GameObject[10];
     

    public GameObject clickEffect;
    public GameObject starsEffect;
    public GameObject soundReplayBtn;
    public GameObject checkBtn;
    public GameObject smoke;
    public GameObject circle;
    public GameObject bagPos;
    public GameObject monkeyHead;

    /// <summary>
    /// Tints applied through _2dxFX_Color; the same index picks the tint here and the voiced color
    /// name in colorSound.
    /// </summary>
    public Color[] allColors = new Color[]{ new Color(0, 0, 0),new Color(-0.4f, -0.7f, -1), new Color(1, -1, -1), new Color(1, -1, 1), new Color(1, 1, -1), new Color(0, -0.5f, 1), new Color(-1, -0.2f, -1), };


    /// <summary>
    /// nrS[k] voices the count k + 2, because prompts play nrSound[corNr - 2] and corNr is drawn
    /// with a lower bound of 2; a corNr of 5 plays nrSound[3].
    /// </summary>
    public AudioClip[] nrS = new AudioClip[9];
    public AudioClip[] colorS = new AudioClip[7];
    /// <summary>
    /// lvl1S and lvl2S are indexed by corObj, one clip per object kind of each level.
    /// </summary>
    public AudioClip[] lvl1S = new AudioClip[4];
    public AudioClip[] lvl2S = new AudioClip[3];
    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    /// <summary>
    /// Created once and reused for every round, while the other Randomizers are built anew inside
    /// each call.
    /// </summary>
    Randomizer objRandLvl1 = new Randomizer(0,3, false);
    Randomizer objRandLvl2 = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 2, false);
    Randomizer colorRand = new Randomizer(0, 6, false);

    /// <summary>
    /// An entry is non-null while the object at that index of the current level array is selected,
    /// and holds that object's circle marker.
    /// </summary>
    GameObject[] circles = new GameObject[10];

    List<GameObject> allSelected = new List<GameObject>();

    /// <summary>
    /// Start positions of the current level's objects, restored each round because solved objects
    /// are moved to bagPos.
    /// </summary>
    Vector3[] initPos = new Vector3[10];

    /// <summary>
    /// Target of the current round: corNr is how many objects to select, corObj the kind as a child
    /// frame index, corColorNr the tint in level 2.
    /// </summary>
    int corColorNr = 0;
    int corNr = 0;
    /// <summary>
    /// canClick opens selection once the voiced prompt ends; canClickOnCheck requires at least one
    /// selected object.
    /// </summary>
    bool canClick = false;
    bool canClickOnCheck = false;
    int corObj;
    /// <summary>
    /// counter counts solved rounds in the current level and is reset on the switch to level 2;
    /// globCounter counts them across both levels.
    /// </summary>
    int counter = 0;
    int curLevel = 0;

    /// <summary>
    /// One child frame index per object, built in object order, then shuffled.
    /// </summary>
    List<int> frames = new List<int>();

    SoundManager sManager;

    SoundClip[] nrSound = new SoundClip[9];
    SoundClip[] colorSound = new SoundClip[7];

    SoundClip[] lvl1Sound = new SoundClip[4];
    SoundClip[] lvl2Sound = new SoundClip[3];

    SoundClip goodFXClip, badFXClip, clickFXClip, bgClip;
    EduUtils.Sound.AudibleSound curSound;

    /// <summary>
    /// badClicks and badGlobCountList are updated together in doBadClick; the list stores
    /// globCounter at each counted miss.
    /// </summary>
    int badClicks = 0;
    int globCounter = 0;

    /// <summary>
    /// Lets only one miss count per question or selection change: doBadClick clears it, and
    /// putQLvl1, putQLvl2 and selector set it again.
    /// </summary>
    bool doBadSound = false;

    List<int> badGlobCountList = new List<int>();

    /// <summary>
    /// Sounds are registered on named layers before doGameLvl1, whose scheduled putQLvl1 plays the
    /// voice clips.
    /// </summary>
    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        bgClip  = sManager.addSound(bg,"BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        
        sManager.Play(bgClip).loop = true;

        soundReplayBtn.AddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += replaySound;

        for (int i = 0; i < nrS.Length; i++)
        {
            nrSound[i] = sManager.addSound(nrS[i], "VOICE");
        }

        for (int i = 0; i < colorS.Length; i++)
        {
            colorSound[i] = sManager.addSound(colorS[i], "VOICE");

        }

        for (int i = 0; i < lvl1S.Length; i++)
        {
            lvl1Sound[i] = sManager.addSound(lvl1S[i], "VOICE");
        }

        for (int i = 0; i < lvl2S.Length; i++)
        {
            lvl2Sound[i] = sManager.addSound(lvl2S[i], "VOICE");
        }

        doGameLvl1();
    }

    /// <summary>
    /// Replays the whole prompt from the number clip, but only after it has finished once
    /// (canClick) and before the round is solved (canMakeSound). Nothing starts while objSound is
    /// still playing, so chains and their Invokes do not overlap. Level 2 continues with nextSound1
    /// to include the color.
    /// </summary>
    void replaySound(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.MouseUp && canClick && canMakeSound)
        {
            if (curLevel == 0)
            { 
                if (objSound == null)
                {
                    objSound = sManager.Play(nrSound[corNr-2]);
                    // Waiting the clip's length starts the next clip once this one ends.
                    Invoke("nextSound", objSound.Sound.Length);
                }
                else
                {
                    if (objSound.isPlaying == false)
                    {
                        objSound = sManager.Play(nrSound[corNr - 2]);
                        Invoke("nextSound", objSound.Sound.Length);
                    }
                }
            }
            else
            {
                if (objSound == null)
                {
                    objSound = sManager.Play(nrSound[corNr-2]);
                    Invoke("nextSound1", objSound.Sound.Length);
                }
                else
                {
                    if (objSound.isPlaying == false)
                    {
                        objSound = sManager.Play(nrSound[corNr - 2]);
                        
                        Invoke("nextSound1", objSound.Sound.Length);

                    }
                }
            }

            
        }
    }

    /// <summary>
    /// Objects start at zero scale and are grown each round by putQLvl1; initPos is captured before
    /// any tween moves them. Handlers are added with AddComponent, and this is called only from
    /// Start.
    /// </summary>
    void doGameLvl1()
    {
        smoke.transform.localScale = Vector3.zero;

        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].SetActive(false);
        }

        for (int i = 0; i < lvl1Objects.Length; i++)
        {
            lvl1Objects[i].transform.localScale = Vector3.zero;
            lvl1Objects[i].AddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += selector;
            initPos[i] = lvl1Objects[i].transform.position;

        }

        checkBtn.AddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += checkLvl1;

        levels[0].SetActive(true);
        // The smoke grows over 0.7 s, and the first question waits 1.2 s, so it appears
        // afterwards.
        smoke.transform.DOScale(new Vector3(1, 1, 0), 0.7f).SetEase(Ease.Linear);

        Invoke("putQLvl1", 1.2f);
    }

    void putQLvl1()
    {
        monkeyHead.GetComponent<EduUtils.Visual.ObjectSequence>().setCurrentChildIndex(0);
        allSelected = new List<GameObject>();
        frames = new List<int>();

        // same is how many objects show the target kind; corNr, drawn from Randomizer(2, same),
        // never exceeds it, so there are enough matching objects to select.
        Randomizer allsame = new Randomizer(3, 9, false);

        int same = allsame.getRandom();

        Debug.Log("allSame: " + same);

        Randomizer rand = new Randomizer(2, same);

        corNr = rand.getRandom();

        corObj = objRandLvl1.getRandom();
        Debug.Log("corObj: " + corObj);

        // Above six, every object gets the target kind and corNr is redrawn from Randomizer(6, 9);
        // no other kind is placed.
        if (same > 6)
        {

            rand = new Randomizer(6, 9);
            corNr = rand.getRandom();

            for (int i = 0; i < lvl1Objects.Length; i++)
            {
                // Kind 3 is a group: each such object gets its own frame from Randomizer(3, 8),
                // and checkLvl1 accepts any frame of 3 or more for it.
                if (corObj == 3)
                {
                    Randomizer groupFrameRand = new Randomizer(3, 8);

                    frames.Add(groupFrameRand.getRandom());
                }
                else
                {
                    frames.Add(corObj);
                }
            }
        }
        else
        {
            for (int i = 0; i < same; i++)
            {
                if (corObj == 3)
                {
                    Randomizer groupFrameRand = new Randomizer(3, 8, false);

                    frames.Add(groupFrameRand.getRandom());
                }
                else
                {
                    frames.Add(corObj);
                }
            }
            // One other kind, kept distinct from corObj by retrying, fills the remaining slots.
            // Example: same 4, corObj 1, otherObj 2 gives four frames of 1 and six of 2 before
            // shuffling; with corNr 3, exactly three of the four must be selected.
            Randomizer otherRand = new Randomizer(0, 3);

            int otherObj = otherRand.getRandom();

            while (otherObj == corObj)
            {
                otherObj = otherRand.getRandom();
            }

            for (int i = same; i < lvl1Objects.Length; i++)
            {
                if (otherObj == 3)
                {
                    Randomizer groupFrameRand = new Randomizer(3, 8,false);

                    frames.Add(groupFrameRand.getRandom());
                }
                else
                {
                    frames.Add(otherObj);
                }
            }
        }
        Debug.Log("corNr: " + corNr);

        // Shuffling spreads the matching frames over random positions; frames has one entry per
        // object in either branch.
        ArrayUtils.randomizeList(ref frames);

        for (int i = 0; i < lvl1Objects.Length; i++)
        {
            lvl1Objects[i].GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChildIndex = (uint)frames[i];
            lvl1Objects[i].transform.position = initPos[i];

            lvl1Objects[i].transform.DOScale(new Vector3(1, 1, 0), 0.3f).SetEase(Ease.Linear).SetDelay(0.05f * i);
        }

        doBadSound = true;

        // Opens the sound chain; if a previous clip is still playing, no new chain starts here.
        canMakeSound = true;
        if (objSound == null)
        {
            objSound = sManager.Play(nrSound[corNr-2]);
            Invoke("nextSound", objSound.Sound.Length);
        }
        else
        {
            if (objSound.isPlaying == false)
            {
                objSound = sManager.Play(nrSound[corNr - 2]);
                Invoke("nextSound", objSound.Sound.Length);
            }
        }
    }

    /// <summary>
    /// Set when a question's prompt starts and cleared on a solved check; the chained sound steps
    /// and replaySound test it.
    /// </summary>
    bool canMakeSound = false;

    AudibleSound objSound = null;
    /// <summary>
    /// Second step of the level 1 prompt: after the number, it voices the kind, then click()
    /// enables selection when that clip ends. The canMakeSound check drops the chain if the round
    /// was solved in the meantime.
    /// </summary>
    void nextSound()
    {
        if (canMakeSound)
        {
            objSound = sManager.Play(lvl1Sound[corObj]);
            Invoke("click", objSound.Sound.Length);
        }
    }

    void click()
    {
        canClick = true;
    }

    /// <summary>
    /// Toggles selection of a clicked object while canClick is set, marking it with a circle
    /// instance and keeping allSelected in step with circles.
    /// </summary>
    void selector(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.MouseUp && canClick == true)
        {
            sManager.Play(clickFXClip);

            GameObject gobj = GameObject.Instantiate(clickEffect);

            gobj.transform.position = target.transform.position;

            int index = 0;

            if (curLevel == 0)
            {
                // The index comes from the current level's array, so the same circles slot serves
                // the level 1 and level 2 objects at the same position.
                index = System.Array.IndexOf(lvl1Objects, target);
            }
            else
            {
                index = System.Array.IndexOf(lvl2Objects, target);

            }
            // A circle destroyed after a solved round compares equal to null through
            // UnityEngine.Object's equality, so its slot reads as unselected again.
            if (circles[index] == null)
            {
                GameObject circ = Instantiate(circle);
                circ.transform.position = target.transform.position;
                circles[index] = circ;
                allSelected.Add(target);
            }
            else
            {
                Destroy(circles[index]);
                allSelected.Remove(target);
            }
            if (allSelected.Count < 1)
            {
                canClickOnCheck = false;
            }
            else
            {
                canClickOnCheck = true;
            }
            // Any change to the selection lets the next wrong check count as a miss again.
            doBadSound = true;
        }
    }

    /// <summary>
    /// Grades in two stages: the number selected must equal corNr, then every selected object must
    /// show corObj, or any frame of 3 or more when corObj is the group kind 3. A failure at either
    /// stage shows the monkey's frame 2 and calls doBadClick.
    /// </summary>
    void checkLvl1(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.MouseUp && canClickOnCheck)
        {
            if (allSelected.Count == corNr )
            {
                bool ok = true;

                for (int i = 0; i < allSelected.Count; i++)
                {
                    
                    if (corObj != 3)
                    {
                        if (allSelected[i].GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChildIndex != corObj)
                        {
                            ok = false;
                        }
                    }
                    else
                    {
                        if (corObj == 3 && allSelected[i].GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChildIndex < 3)
                        {
                            ok = false;
                        }

                    }
                }

                // On success the prompt is stopped, input is locked, and the selected objects fly
                // to bagPos at half scale over 0.3 s; effectMaker fires when they arrive.
                if (ok == true)
                {
                    canMakeSound = false;

                    objSound.Stop();
                    Debug.Log("ok");
                    monkeyHead.GetComponent<EduUtils.Visual.ObjectSequence>().setCurrentChildIndex(1);

                    canClickOnCheck = false;
                    canClick = false;
                    
                    for (int i = 0; i < allSelected.Count; i++)
                    {
                        allSelected[i].transform.DOMove(new Vector3(bagPos.transform.position.x, bagPos.transform.position.y, 0),0.3f).SetEase(Ease.Linear);
                        allSelected[i].transform.DOScale(new Vector3(0.5f, 0.5f, 0), 0.3f).SetEase(Ease.Linear);
                    }
                    Invoke("effectMaker", 0.3f);

                    for (int i = 0; i < circles.Length; i++)
                    {
                        Destroy(circles[i]);
                    }

                    counter++;
                    globCounter++;

                    // On the fourth solved round, objects and smoke shrink, and doGameLvl2 runs at
                    // 1.5 s, after the smoke's 1 s delay plus its 0.5 s tween.
                    if (counter == 4)
                    {
                        Debug.Log("next level");

                        Invoke("scaleItDown", 0.4f);
                        smoke.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.Linear).SetDelay(1);

                        Invoke("doGameLvl2", 1.5f);
                        return;
                    }

                    Invoke("scaleItDown", 0.4f);
                    // The next question comes at 1.2 s; for ten objects, the last staggered shrink
                    // ends at 0.4 + 0.45 + 0.3 = 1.15 s.
                    Invoke("putQLvl1", 1.2f);
                }
                else
                {
                    monkeyHead.GetComponent<EduUtils.Visual.ObjectSequence>().setCurrentChildIndex(2);

                    Debug.Log("not ok objects");
                    doBadClick();
                }
            }
            else
            {
            monkeyHead.GetComponent<EduUtils.Visual.ObjectSequence>().setCurrentChildIndex(2);


            Debug.Log("not ok number");
            doBadClick();
        }
    }
    }

    /// <summary>
    /// Plays the miss sound and counts it only while doBadSound is set, so repeated checks on an
    /// unchanged wrong selection count once.
    /// </summary>
    void doBadClick()
    {
        if (doBadSound)
        {
            doBadSound = false;
            sManager.Play(badFXClip);
            badClicks++;
            badGlobCountList.Add(globCounter);
            Debug.Log("Counted bad click");
        }
    }

    void effectMaker()
    {
        // Stars appear 1.256 units above the bag. This is invoked 0.3 s after the fly tween
        // starts, matching that tween's length.
        GameObject.Instantiate(starsEffect).transform.position = new Vector3((bagPos.transform.position.x), (bagPos.transform.position.y) +1.256f, 0);
        sManager.Play(goodFXClip);

    }

    /// <summary>
    /// Shrinks every level 1 object with a 0.05 s stagger per index. It starts after the 0.3 s
    /// fly-to-bag tween has ended.
    /// </summary>
    void scaleItDown()
    {
        for (int i = 0; i < lvl1Objects.Length; i++)
        {
            lvl1Objects[i].transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear).SetDelay(0.05f * i);
        }
    }

    void scaleItDown2()
    {
        for (int i = 0; i < lvl2Objects.Length; i++)
        {
            lvl2Objects[i].transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear).SetDelay(0.05f * i);
        }
    }

    /// <summary>
    /// Moves input from level 1 to level 2: selector goes from lvl1Objects to lvl2Objects at the
    /// same indices, and the check button's handler goes from checkLvl1 to checkLvl2. curLevel 1
    /// sends selector and replaySound down their level 2 paths, and counter restarts for the five
    /// level 2 rounds.
    /// </summary>
    void doGameLvl2()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].SetActive(false);
        }

        for (int i = 0; i < lvl2Objects.Length; i++)
        {
            // From here initPos holds level 2 positions.
            initPos[i] = lvl2Objects[i].transform.position;

            lvl2Objects[i].transform.localScale = Vector3.zero;
            
            lvl1Objects[i].GetComponent<EduUtils.Events.MouseEventSystem>().MouseEvent -= selector;
            
            lvl2Objects[i].AddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += selector;
        }
        
        curLevel = 1;
        counter = 0;

        checkBtn.GetComponent<EduUtils.Events.MouseEventSystem>().MouseEvent -= checkLvl1;

        // GetOrAddComponent reuses the component added in doGameLvl1, whose checkLvl1 handler was
        // just removed.
        checkBtn.GetOrAddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += checkLvl2;

        levels[1].SetActive(true);
        smoke.transform.DOScale(new Vector3(1, 1, 0), 0.7f).SetEase(Ease.Linear);

        Invoke("putQLvl2", 1.2f);
    }

    /// <summary>
    /// Picks a count, a kind and a color, then in half the rounds varies the kind and in the other
    /// half the color, so only kind and color together identify the targets.
    /// </summary>
    void putQLvl2()
    {
        allSelected = new List<GameObject>();
        frames = new List<int>();

        monkeyHead.GetComponent<EduUtils.Visual.ObjectSequence>().setCurrentChildIndex(0);

        // same is how many objects match both kind and color; corNr is drawn from 2 up to same.
        Randomizer rand = new Randomizer(3,6,false);

        int same = rand.getRandom();

        rand = new Randomizer(2, same);

        corNr = rand.getRandom();

        Debug.Log("corNr: " + corNr);

        corObj = objRandLvl2.getRandom();

        Debug.Log("corObj: " + corObj);

        corColorNr = colorRand.getRandom();

        Debug.Log("corColorNr: " + corColorNr);

        // Range(0, 10) returns 0 to 9, so values below 5 give even odds for the two layouts.
        if (UnityEngine.Random.Range(0, 10) < 5)
        {
            // Kind layout: every object gets the target color, the first same get corObj, and the
            // rest get a single other kind found by retrying.
            Randomizer objRand2 = new Randomizer(0, 2);

            int otherObj = objRand2.getRandom();


            for (int i = 0; i < lvl2Objects.Length; i++)
            {
                if (i < same)
                {
                    frames.Add(corObj);
                }
                else
                {
                    while(otherObj == corObj)
                    {
                        otherObj = objRand2.getRandom();
                    }
                    frames.Add(otherObj);
                }
            }

            ArrayUtils.randomizeList(ref frames);

            for (int i = 0; i < lvl2Objects.Length; i++)
            {
                lvl2Objects[i].GetComponent<EduUtils.Visual.ObjectSequence>().setCurrentChildIndex(frames[i]);
                // The color must be set after setCurrentChildIndex, since it goes on the
                // _2dxFX_Color under whichever child is current at that moment.
                lvl2Objects[i].GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChild.GetComponentInChildren<_2dxFX_Color>()._Color = allColors[corColorNr];
            }
        }
        else
        {


            // Color layout: every object shows corObj; the first same get corColorNr and the rest
            // one other color. Example: same 4 with corNr 3 gives four objects in the target tint
            // and six in another, and exactly three of the four must be selected.
            List<int> colors = new List<int>();

            Randomizer colorRand2 = new Randomizer(0, 6);

            int otherColor = colorRand2.getRandom();

            for (int i = 0; i < lvl2Objects.Length; i++)
            {
                lvl2Objects[i].GetComponent<EduUtils.Visual.ObjectSequence>().setCurrentChildIndex(corObj);

                if (i < same)
                {
                    colors.Add(corColorNr);

                }
                else
                {
                    while (otherColor == corColorNr)
                    {
                        otherColor = colorRand2.getRandom();
                    }
                    colors.Add(otherColor);

                }
            }

            ArrayUtils.randomizeList(ref colors);

            for (int i = 0; i < lvl2Objects.Length; i++)
            {
                lvl2Objects[i].GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChild.GetComponentInChildren<_2dxFX_Color>()._Color = allColors[colors[i]];
            }
        }



        for (int i = 0; i < lvl2Objects.Length; i++)
        {
            lvl2Objects[i].transform.position = initPos[i];

            lvl2Objects[i].transform.DOScale(new Vector3(1, 1, 0), 0.3f).SetEase(Ease.Linear).SetDelay(0.05f * i);
        }
        doBadSound = true;

        canMakeSound = true;
        if (objSound == null)
        {
            objSound = sManager.Play(nrSound[corNr - 2]);
            Invoke("nextSound1", objSound.Sound.Length);
        }
        else
        {
            if (objSound.isPlaying == false)
            {
                objSound =  sManager.Play(nrSound[corNr - 2]); 

                Invoke("nextSound1", objSound.Sound.Length); 

            }
        }
    }

    /// <summary>
    /// The level 2 prompt runs number, then color (this step), then kind in nextSound2, which ends
    /// by enabling clicks; each step stops if the round was solved.
    /// </summary>
    void nextSound1()
    {
        if (canMakeSound)
        {
            objSound = sManager.Play(colorSound[corColorNr]);
            Invoke("nextSound2", objSound.Sound.Length);
        }
    }

    void nextSound2()
    {
        if (canMakeSound)
        {
            objSound = sManager.Play(lvl2Sound[corObj]);
            Invoke("click", objSound.Sound.Length);
        }
    }

    /// <summary>
    /// Any selected object that is not corObj in the tint allColors[corColorNr] fails at once;
    /// otherwise the number of matches must equal corNr. The tint is compared with the same
    /// allColors entry that putQLvl2 assigned.
    /// </summary>
    void checkLvl2(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.MouseUp && canClickOnCheck)
        {
            int goodNr = 0;

            for (int i = 0; i < allSelected.Count; i++)
            {

                if (allSelected[i].GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChildIndex == corObj && allSelected[i].GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChild.GetComponentInChildren<_2dxFX_Color>()._Color == allColors[corColorNr])
                {
                    goodNr++;
                }
                else
                {
                    monkeyHead.GetComponent<EduUtils.Visual.ObjectSequence>().setCurrentChildIndex(2);

                    Debug.Log("not ok");
                    doBadClick();

                    return;
                }
            }

            if (goodNr == corNr)
            {
                canMakeSound = false;

                objSound.Stop();
                Debug.Log("ok");
                {
                    monkeyHead.GetComponent<EduUtils.Visual.ObjectSequence>().setCurrentChildIndex(1);

                    
                    canClickOnCheck = false;
                    canClick = false;

                    for (int i = 0; i < allSelected.Count; i++)
                    {
                        allSelected[i].transform.DOMove(new Vector3(bagPos.transform.position.x, bagPos.transform.position.y, 0), 0.3f).SetEase(Ease.Linear);
                        allSelected[i].transform.DOScale(new Vector3(0.5f, 0.5f, 0), 0.3f).SetEase(Ease.Linear);
                    }

                    Invoke("effectMaker", 0.3f);

                    for (int i = 0; i < circles.Length; i++)
                    {
                        Destroy(circles[i]);
                    }

                    globCounter++;
                    counter++;

                    // The fifth solved level 2 round ends the game instead of scheduling another
                    // question.
                    if (counter == 5)
                    {
                        Invoke("doEndGameGood", 1.5f);
                        return;
                    }

                    Invoke("scaleItDown2", 0.4f);
                    Invoke("putQLvl2", 1.2f);
                }
            }
            else
            {
                Debug.Log("not ok");
                doBadClick();
                monkeyHead.GetComponent<EduUtils.Visual.ObjectSequence>().setCurrentChildIndex(2);
            }
        }
    }

    /// <summary>
    /// 9 is the total of solved rounds, four in level 1 plus five in level 2, passed with the
    /// counted misses before the StarsView scene loads.
    /// </summary>
    void doEndGameGood()
    {
        StarCounter.setAnswers(9, badClicks);

        Navigator.getInstance().LoadLevel("StarsView");
    }

    private void Update()
    {
    }
}
