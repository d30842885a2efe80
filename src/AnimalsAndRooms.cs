/*
 * Runs a three-level listening game in which each round plays a voice prompt, puts four numbered
 * pictures on buttons, and waits for the click that matches the prompt. Start registers all audio,
 * hides every level and enters level 1. Each doGameLvl method shows its level root, hides the
 * reveal objects, hooks the button handlers and calls its putQ method. A putQ method picks the
 * answer into corAnimNr, arranges the buttons and enables clicks once the prompt has played. The
 * matching check method reveals the object and schedules the next putQ after a second, and level 3
 * adds a second click on a room. Wrong clicks add to badClicks, which goes to StarCounter when
 * level 3 ends.
 */
using EduUtils.GameUtil;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Interface.Navigation;

public class AnimalsAndRooms : MonoBehaviour
{
    

    public GameObject soundReplayBtn;
    public SpriteRenderer screenFade;

    public GameObject clickEffect;
    public GameObject animalEffect;

    /// <summary>
    /// Level roots indexed by curLvl; Start deactivates all of them and each doGameLvl method
    /// activates the current one.
    /// </summary>
    public GameObject[] levels= new GameObject[3];

    /// <summary>
    /// Four answer buttons per level; a button's ObjectSequence child index is the number of the
    /// picture it shows, and its position in the array selects the frame at the same position in
    /// lvl1Cadru, lvl2Cadru or lvl3Cadru.
    /// </summary>
    public GameObject[] lvl1Btns = new GameObject[4];
    public GameObject[] lvl2Btns = new GameObject[4];
    public GameObject[] lvl3Btns = new GameObject[4];

    /// <summary>
    /// Reveal objects indexed by answer number; one is activated per correct answer and stays
    /// active for the rest of its level.
    /// </summary>
    public GameObject[] lvl1Obj = new GameObject[11];
    public GameObject[] lvl2Obj = new GameObject[12];
    public GameObject[] lvl3Obj = new GameObject[8];

    public GameObject[] lvl3Rooms = new GameObject[4];

    public GameObject[] lvl1Cadru = new GameObject[4];
    public GameObject[] lvl2Cadru = new GameObject[4];
    public GameObject[] lvl3Cadru = new GameObject[4];
    
    /// <summary>
    /// Picks the level 1 answer; putQLvl1 builds a separate Randomizer over the same bounds for the
    /// distractors.
    /// </summary>
    private Randomizer animToAsk = new Randomizer(0, 10);
    /// <summary>
    /// First member of each level 2 pair; an answer is either one of these or the number right
    /// after it.
    /// </summary>
    private int[] animToAskLvl2 = new int[] { 0, 2, 4, 6, 8, 10 };
    /// <summary>
    /// Its values index animToAskLvl2, which has six entries.
    /// </summary>
    private Randomizer toAskLvl2 = new Randomizer(0, 5);
    /// <summary>
    /// Picks the level 3 answer, which also decides corRoomIndex in putQLvl3.
    /// </summary>
    private Randomizer objRand = new Randomizer(0, 7);

    public AudioClip[] lvl1S = new AudioClip[11];
    public AudioClip[] lvl2S = new AudioClip[12];
    public AudioClip[] lvl3S = new AudioClip[8];

    public AudioClip bg;
    public AudioClip goodFX, badFX;

    /// <summary>
    /// Filled in Start in the same order as lvl1S, lvl2S and lvl3S, so an answer number indexes
    /// both its picture and its prompt.
    /// </summary>
    private SoundClip[] soundsLvl1 = new SoundClip[11];
    private SoundClip[] soundsLvl2 = new SoundClip[12];
    private SoundClip[] soundsLvl3 = new SoundClip[8];

    private SoundClip goodFXClip, badFXClip;
    private SoundClip bgClip;

    /// <summary>
    /// Index of the active level, 0 to 2 during play; it selects the level root and, in
    /// replaySound, the sound table.
    /// </summary>
    private int curLvl;
    /// <summary>
    /// Answer for the current round, compared with the clicked button's child index.
    /// </summary>
    private int corAnimNr;
    /// <summary>
    /// Gates answer clicks and replays; set by click after the prompt finishes and cleared on a
    /// correct answer.
    /// </summary>
    private bool canClick;
    /// <summary>
    /// Counts putQ calls within the current level and is reset to 0 on each level change.
    /// </summary>
    private int counter;
    /// <summary>
    /// Level 3 only: true between picking the right object and picking its room.
    /// </summary>
    private bool canClickOnRoom;
    private int corRoomIndex;

    /// <summary>
    /// Level 3 button holding the correctly chosen object; its child index picks the lvl3Obj to
    /// reveal once the room is right.
    /// </summary>
    private GameObject curObject; 

    /// <summary>
    /// Buttons already clicked this round in levels 1 and 2; the check methods ignore further
    /// clicks on them, so one wrong button costs at most one bad click.
    /// </summary>
    private List<GameObject> clickedAlready;
    private List<GameObject> clickedAlreadyRoom;

    private SoundManager sManager;
    private AudibleSound curSound;

    /// <summary>
    /// Wrong clicks summed over all three levels and reported to StarCounter at the end.
    /// </summary>
    private int badClicks = 0;
    // Use this for initialization
    void Start()
    {

        SoundManager.reset();
        sManager = SoundManager.getInstance();

        bgClip = sManager.addSound(bg, SoundLayers.BACKGROUND);
        goodFXClip = sManager.addSound(goodFX, SoundLayers.SFX);
        badFXClip = sManager.addSound(badFX, SoundLayers.SFX);

        sManager.getLayerByName(SoundLayers.BACKGROUND).Volume = 0.126f;

        // The returned playing sound is set to loop so the music runs for the whole scene.
        sManager.Play(bgClip).loop = true;


        for (int i =0; i< lvl1S.Length;i++)
        {
            soundsLvl1[i] = sManager.addSound(lvl1S[i], SoundLayers.VOICE);
        }
        for (int i = 0; i < lvl2S.Length; i++)
        {
            soundsLvl2[i] = sManager.addSound(lvl2S[i], SoundLayers.VOICE);
        }
        for (int i = 0; i < lvl3S.Length; i++)
        {
            soundsLvl3[i] = sManager.addSound(lvl3S[i], SoundLayers.VOICE);
        }

        for(int i =0;i<levels.Length;i++)
        {
            levels[i].SetActive(false);
        }
        // Hooked once here and valid on every level because replaySound reads curLvl.
        soundReplayBtn.AddComponent<MouseEventSystem>().MouseEvent += replaySound;
        doGameLvl1();
    }

    void doGameLvl1()
    {
        // curLvl is still 0 here, so this shows the first level root.
        levels[curLvl].SetActive(true);
        for(int i = 0;i<lvl1Obj.Length;i++)
        {
            lvl1Obj[i].SetActive(false);
        }
        for(int i =0;i<lvl1Btns.Length;i++)
        {
            // Handlers are added each time this runs, so each doGameLvl method must run only once.
            lvl1Btns[i].AddComponent<MouseEventSystem>().MouseEvent += checkLvl1;
        }
        putQLvl1();
    }
    /// <summary>
    /// Replays the current prompt only while canClick is true, so it is ignored during the first
    /// playback and after a correct answer; a previous replay is stopped first.
    /// </summary>
    private void replaySound(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.Click && canClick)
        {
            if (curSound != null)
                curSound.Stop();
            if(curLvl == 0)
            { 
                curSound = sManager.Play(soundsLvl1[corAnimNr]);
            }else if(curLvl == 1)
            {
                curSound = sManager.Play(soundsLvl2[corAnimNr]);
            }else
            {
                curSound = sManager.Play(soundsLvl3[corAnimNr]);
            }
        }
    }

    void putQLvl1()
    {
        // Stops a replay that may still be playing before the next prompt.
        if (curSound != null)
            curSound.Stop();
        // Rounds run at counter values 1 to 6 and the seventh call moves on to level 2, so level 1
        // asks six questions.
        counter++;
        if(counter == 7)
        {
            Debug.Log("go to LVL2");
            curLvl++;
            counter = 0;
            corAnimNr = 0;
            screenFade.gameObject.SetActive(true);
            // Both fades start now: the first darkens the screen over 0.8 s and switches to level
            // 2 when fully opaque, the second waits 0.9 s and then fades the screen back in over
            // the new level.
            screenFade.DOFade(1, 0.8f).OnComplete(doGameLvl2);
            screenFade.DOFade(0, 0.8f).SetDelay(0.9f);
            
            return;
        }

        // A fresh list each round, so buttons marked wrong last round become clickable again.
        clickedAlready = new List<GameObject>();

        for(int i= 0;i<lvl1Cadru.Length;i++)
        {
            lvl1Cadru[i].SetActive(false);
        }

        corAnimNr = animToAsk.getRandom();

        Randomizer rng = new Randomizer(0, 10);

        var shownNrs = new List<int>();
        shownNrs.Add(corAnimNr);
        // Draws three distractors, undoing the loop increment to retry when a draw equals the
        // answer; only the answer is rejected.
        for(int i =0;i<3;i++)
        {
            var nr = rng.getRandom();
            if(nr == corAnimNr)
            {
                i--;
            }else
            {
                shownNrs.Add(nr);
            }
        }
        // Shuffles so the answer lands on a random button; shownNrs has four entries, one per
        // lvl1Btns element, and each button shows the picture whose child index is its number.
        shownNrs.randomizeList();
        for(int i =0;i<lvl1Btns.Length;i++)
        {
            lvl1Btns[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)shownNrs[i];
        }
        Debug.Log(corAnimNr);
        shownNrs.printList();

        // Schedules click after the clip's length, so answers are accepted only once the prompt
        // has been heard.
        Invoke("click", sManager.Play(soundsLvl1[corAnimNr]).Sound.Length);
    }

    void click()
    {
        this.canClick = true;
    }

    /// <summary>
    /// Every accepted click moves the highlight frame to the clicked button; a match reveals
    /// lvl1Obj at the answer number, spawns the effect there, disables clicks and asks again after
    /// 1 s.
    /// </summary>
    void checkLvl1(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.Click && this.canClick && !clickedAlready.Contains(target))
        {
            var clone =Instantiate(clickEffect);
            clone.transform.position = target.transform.position;
            for (int i = 0; i <lvl1Cadru.Length; i++)
            {
                lvl1Cadru[i].SetActive(false);
            }
            // The button's position in lvl1Btns matches the frame's position in lvl1Cadru.
            var clickedIndex = System.Array.IndexOf(lvl1Btns, target);
            lvl1Cadru[clickedIndex].SetActive(true);
            
            if (target.GetComponent<ObjectSequence>().CurrentChildIndex == corAnimNr)
            {
                //gg the currentIndex of target is going to be the int for each lvl
                Debug.Log("ok");
                sManager.Play(goodFXClip);
                lvl1Obj[target.GetComponent<ObjectSequence>().CurrentChildIndex].SetActive(true);

                var clone1 = Instantiate(animalEffect);
                clone1.transform.position = lvl1Obj[target.GetComponent<ObjectSequence>().CurrentChildIndex].transform.position;

                canClick = false;

                Invoke("putQLvl1", 1f);
            }
            else
            {
                Debug.Log("not ok");
                badClicks++;
                // Only wrong buttons are marked, so repeated clicks on the same wrong button count
                // once.
                clickedAlready.Add(target);
                sManager.Play(badFXClip);

            }
        }
    }

    /// <summary>
    /// Runs from the fade's completion with curLvl already 1; it hides every level root first
    /// because level 1 is still active.
    /// </summary>
    void doGameLvl2()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].SetActive(false);
        }
        levels[curLvl].SetActive(true);
        for (int i = 0; i < lvl2Obj.Length; i++)
        {
            lvl2Obj[i].SetActive(false);
        }
        for (int i = 0; i < lvl2Btns.Length; i++)
        {
            lvl2Btns[i].AddComponent<MouseEventSystem>().MouseEvent += checkLvl2;
        }

        this.putQLvl2();
    }

    void putQLvl2()
    {
        if (curSound != null)
            curSound.Stop();
        counter++;
        // Same limit as level 1: six questions, then the seventh call fades to level 3.
        if (counter == 7)
        {
            Debug.Log("go to LVL3");
            curLvl++;
            counter = 0;
            corAnimNr = 0;
            screenFade.gameObject.SetActive(true);
            screenFade.DOFade(1, 0.8f).OnComplete(doGameLvl3);
            screenFade.DOFade(0, 0.8f).SetDelay(0.9f);
            return;
        }

        for (int i = 0; i < lvl2Cadru.Length; i++)
        {
            lvl2Cadru[i].SetActive(false);
        }

        clickedAlready = new List<GameObject>();
        Randomizer rng = new Randomizer(0, 11);

        var shownNrs = new List<int>();

        // Example: pairNr 2 gives animToAskLvl2[2] = 4; direction 0 makes 4 the answer and also
        // shows 5, any other direction makes 5 the answer and also shows 4, so both pair members
        // are on screen.
        var pairNr = toAskLvl2.getRandom();
        Randomizer randDir = new Randomizer(0, 1);
        if (randDir.getRandom() == 0)
        {
            corAnimNr = animToAskLvl2[pairNr];

            shownNrs.Add(corAnimNr + 1);
        }
        else
        {
            corAnimNr = animToAskLvl2[pairNr] + 1;

            shownNrs.Add(corAnimNr - 1);
        }
        shownNrs.Add(corAnimNr);
        // Two distractors fill the remaining buttons; draws equal to the answer or either
        // neighbour are retried, so the pair partner is not shown twice.
        for (int i = 0; i < 2; i++)
        {
            var nr = rng.getRandom();
            if (nr == corAnimNr || nr == corAnimNr + 1 || nr == corAnimNr - 1)
            {
                i--;
            }
            else
            {
                shownNrs.Add(nr);
            }
        }
        shownNrs.randomizeList();
        for (int i = 0; i < lvl2Btns.Length; i++)
        {
            lvl2Btns[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)shownNrs[i];
        }
        Debug.Log(corAnimNr);
        shownNrs.printList();

        Invoke("click", sManager.Play(soundsLvl2[corAnimNr]).Sound.Length);
    }

    void checkLvl2(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.Click && this.canClick && !clickedAlready.Contains(target))
        {
            var clone = Instantiate(clickEffect);
            clone.transform.position = target.transform.position;
            for (int i = 0; i <lvl2Cadru.Length; i++)
            {
                lvl2Cadru[i].SetActive(false);
            }
            // Every accepted click is recorded here, the correct one included.
            clickedAlready.Add(target);
            var clickedIndex = System.Array.IndexOf(lvl2Btns, target);
            lvl2Cadru[clickedIndex].SetActive(true);

            if (target.GetComponent<ObjectSequence>().CurrentChildIndex == corAnimNr)
            {
                //gg the currentIndex of target is going to be the int for each lvl
                Debug.Log("ok");
                sManager.Play(goodFXClip);
                lvl2Obj[target.GetComponent<ObjectSequence>().CurrentChildIndex].SetActive(true);

                var clone1 = Instantiate(animalEffect);
                clone1.transform.position = lvl2Obj[target.GetComponent<ObjectSequence>().CurrentChildIndex].transform.position;

                this.canClick = false;

                Invoke("putQLvl2", 1f);
            }
            else
            {
                badClicks++;
                Debug.Log("not ok");
                sManager.Play(badFXClip);
            }
        }
    }

    /// <summary>
    /// Entered after the second fade; besides the object buttons it hooks the four rooms to
    /// checkRoomLvl3.
    /// </summary>
    void doGameLvl3()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].SetActive(false);
        }
        levels[curLvl].SetActive(true);
        for (int i = 0; i < lvl3Obj.Length; i++)
        {
            lvl3Obj[i].SetActive(false);
        }
        for (int i = 0; i < lvl3Btns.Length; i++)
        {
            lvl3Btns[i].AddComponent<MouseEventSystem>().MouseEvent += checkLvl3;
        }
        for(int i= 0;i<lvl3Rooms.Length;i++)
        {
            lvl3Rooms[i].AddComponent<MouseEventSystem>().MouseEvent += checkRoomLvl3;
        }
        putQLvl3();
    }

    /// <summary>
    /// Second step of a level 3 round, accepted only after checkLvl3 set canClickOnRoom; a wrong
    /// room is recorded so it costs one bad click, and the right room reveals the chosen object,
    /// locks both steps and asks again after 1 s.
    /// </summary>
    void checkRoomLvl3(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.Click && this.canClickOnRoom && !clickedAlreadyRoom.Contains(target))
        {
            //pos index room and put room as done
            int roomIndex = System.Array.IndexOf(lvl3Rooms, target);
            clickedAlreadyRoom.Add(target);
            if(roomIndex == this.corRoomIndex)
            {
                Debug.Log("ok");
                sManager.Play(goodFXClip);
                var clone1 = Instantiate(animalEffect);
                clone1.transform.position = target.transform.position;

                // curObject's child index equals corAnimNr here, since checkLvl3 stores it only on
                // a match.
                lvl3Obj[curObject.GetComponent<ObjectSequence>().CurrentChildIndex].SetActive(true);
                this.canClick = false;
                this.canClickOnRoom = false;
                Invoke("putQLvl3", 1f);
            }
            else
            {
                badClicks++;
                Debug.Log("not ok");
                sManager.Play(badFXClip);
            }
        }
    }

    void putQLvl3()
    {
        if (curSound != null)
            curSound.Stop();
        counter++;
        // Level 3 asks eight questions; the ninth call ends the game.
        if (counter == 9)
        {
            Debug.Log("END GAME GOOD");
            curLvl++;
            counter = 0;
            // Reports the wrong clicks from all three levels before loading the results scene.
            StarCounter.setAnswers(60,badClicks);
            Navigator.getInstance().LoadLevel("StarsView");
            return;
        }


        clickedAlready = new List<GameObject>();
        clickedAlreadyRoom = new List<GameObject>();

        for (int i = 0; i < lvl3Cadru.Length; i++)
        {
            lvl3Cadru[i].SetActive(false);
        }
        corAnimNr = objRand.getRandom();
        // Maps the answer to the room that must be clicked; for example corAnimNr 5 gives room 1,
        // and a value not listed, such as 1 or 4, gives room 3.
        if(corAnimNr == 6)
        {
            corRoomIndex = 0;
        }else if(corAnimNr == 2 || corAnimNr == 5)
        {
            corRoomIndex = 1;
        }else if (corAnimNr == 0 || corAnimNr == 3)
        {
            corRoomIndex = 2;
        }else
        {
            corRoomIndex = 3;
        }
        
        // Distractors are drawn as in level 1; the four numbers become lvl3Btns child indices and
        // later lvl3Obj indices.
        Randomizer rng = new Randomizer(0, 7);

        var shownNrs = new List<int>();
        shownNrs.Add(corAnimNr);
        for (int i = 0; i < 3; i++)
        {
            var nr = rng.getRandom();
            if (nr == corAnimNr)
            {
                i--;
            }
            else
            {
                shownNrs.Add(nr);
            }
        }
        shownNrs.randomizeList();
        for (int i = 0; i < lvl3Btns.Length; i++)
        {
            lvl3Btns[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)shownNrs[i];
        }
        Debug.Log(corAnimNr);
        shownNrs.printList();


        Invoke("click", sManager.Play(soundsLvl3[corAnimNr]).Sound.Length);
    }

    /// <summary>
    /// First step of a level 3 round: a match reveals nothing yet, but stores the button in
    /// curObject and hands input to the rooms by swapping canClick for canClickOnRoom.
    /// </summary>
    void checkLvl3(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.Click && canClick && !clickedAlready.Contains(target))
        {
            var clone = Instantiate(clickEffect);
            clone.transform.position = target.transform.position;
            for (int i = 0; i <lvl3Cadru.Length; i++)
            {
                lvl3Cadru[i].SetActive(false);
            }
            // Rebuilt on each accepted click, so the list holds only the last clicked button.
            clickedAlready = new List<GameObject>();
            clickedAlready.Add(target);
            var clickedIndex = System.Array.IndexOf(lvl3Btns, target);
            lvl3Cadru[clickedIndex].SetActive(true);
            if (target.GetComponent<ObjectSequence>().CurrentChildIndex == corAnimNr)
            {
                Debug.Log("ok");
                sManager.Play(goodFXClip);
                curObject = target;
                //activate rooms click only
                canClickOnRoom = true;
                canClick = false;
            }
            else
            {
                badClicks++;
                Debug.Log("not ok");
                sManager.Play(badFXClip);
            }
        }
    }
    
    // Update is called once per frame
    void Update()
    {

    }

    
}
