/*
 * Runs a shopping game in which the voice names an item and the player clicks the shelf item whose
 * shown child has the same name as the current text child, which then moves to targetPosition.
 * Start registers the sounds, gives every item a random picture, hooks the click handler and asks
 * the first question. askQ chooses the asked item, shows its label and enables clicks after the
 * prompt. The good sound of a correct click triggers the next askQ when it completes, and after
 * toAsk questions the wrong-click total goes to StarCounter.
 */
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Visual;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using EduUtils.Interface.Navigation;


public class CasperTheShopliftingGhost : MonoBehaviour
{
    /// <summary>
    /// Number of questions; askQ ends the game once asked reaches it.
    /// </summary>
    public int toAsk = 5;

    private Randomizer itemRandom = new Randomizer(1, 12);
    private Randomizer qRandom = new Randomizer(1, 7);

    public AudioClip[] itemsS = new AudioClip[12];
    public AudioClip[] goodS = new AudioClip[1];
    public AudioClip[] badS = new AudioClip[1];

    private SoundClip[] itemsSounds = new SoundClip[12];
    private SoundClip[] goodSounds = new SoundClip[1];
    private SoundClip[] badSounds = new SoundClip[1];
    

    public Vector3 targetPosition;
    public ObjectSequence[] items;

    public ObjectSequence text;
    public ObjectSequence casper;

    public ParticleSystemCleaner goodEffectPrefab;
    public AudioClip bg;
    public GameObject replaySoundBtn;


    [ReadOnly]
    public int asked;
    public bool canClick;

    private SoundManager sManager;
    private SoundClip bgClip;
    private AudibleSound curSound;
    /// <summary>
    /// Items already moved to targetPosition; they ignore clicks for the rest of the game.
    /// </summary>
    private List<GameObject> inTheBasket = new List<GameObject>();
    /// <summary>
    /// Items clicked wrongly in the current question, so each costs one bad click; askQ replaces
    /// the list every question.
    /// </summary>
    private List<ObjectSequence> badClicksList;


    private int badClicks = 0;
    /// <summary>
    /// Rising sorting order so each newly collected item draws above the earlier ones.
    /// </summary>
    private int countOrderLayer;
    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        bgClip = sManager.addSound(bg, SoundLayers.BACKGROUND);

        sManager.getLayerByName(SoundLayers.BACKGROUND).Volume *= 0.126f;

        sManager.Play(bgClip).loop = true;

        //setup sounds
        for (int i = 0; i < itemsS.Length; i++)
        {
            itemsSounds[i] = sManager.addSound(itemsS[i], SoundLayers.VOICE);
        }

        for (int i = 0; i < goodS.Length; i++)
        {
            goodSounds[i] = sManager.addSound(goodS[i], SoundLayers.SFX);
        }
        for (int i = 0; i < badS.Length; i++)
        {
            badSounds[i] = sManager.addSound(badS[i], SoundLayers.SFX);
        }
        replaySoundBtn.AddComponent<MouseEventSystem>().MouseEvent += replaySound; 
        foreach (ObjectSequence os in items)
        {
            // The random value is shifted down by one to give a zero-based child index, and each
            // item keeps this picture for the whole game.
            os.CurrentChildIndex = (uint)(itemRandom.getRandom() - 1);
            os.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += itemClick;
        }

        this.countOrderLayer = 0;
        askQ();
    }

    private void replaySound(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.Click && canClick)
        {
            if (curSound != null)
                curSound.Stop();
            // The prompt index is the text label's child index, which askQ set by the asked item's
            // name.
            curSound = sManager.Play(itemsSounds[this.text.CurrentChildIndex]);
        }
    }
    private void itemClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.Click && canClick && !inTheBasket.Contains(target.gameObject))
        {
            Randomizer soundRandom = new Randomizer(goodSounds);
            var soundNr = soundRandom.getRandom();
            // Matched by child name, as askQ also finds the text child by name rather than by
            // index.
            if (target.CurrentChild.name == this.text.CurrentChild.name)
            {
                this.countOrderLayer++;
                target.CurrentChild.GetComponent<SpriteRenderer>().sortingOrder = countOrderLayer;

                Debug.Log("good click");

                if (curSound != null)
                    curSound.Stop();

                // The next question is driven by this sound's completion, not by the move tween.
                sManager.Play(goodSounds[soundNr]).SoundComplete += this.doSoundEvent;
                canClick = false;

                casper.CurrentChildIndex = 1;

                Vector3 pos = target.CurrentChild.transform.position;
                // The path runs horizontally to x 0 at the item's height, then on to
                // targetPosition.
                Vector3 middlePos = new Vector3(0, pos.y, 0);

                float firstDistance = Vector3.Distance(target.CurrentChild.transform.position, middlePos);
                float secondDistance = Vector3.Distance(middlePos, targetPosition);
                float totalDistance = firstDistance + secondDistance;

                // The two legs share one second in proportion to their lengths; legs of 3 and 1
                // units take 0.75 s and 0.25 s, and the second starts after the first's duration.
                float firstTime = (firstDistance / totalDistance);
                float secondTime = (secondDistance / totalDistance);


                target.transform.DOMove(middlePos, firstTime).SetEase(Ease.Linear);
                target.transform.DOMove(targetPosition, secondTime).SetEase(Ease.Linear).SetDelay(firstTime);
                Instantiate(goodEffectPrefab.gameObject, target.transform.position, Quaternion.identity);
                inTheBasket.Add(target.gameObject);

            }
            else
            {
                if(!badClicksList.Contains(target))
                {
                    casper.CurrentChildIndex = 2;

                    // Casper returns to child 0 one second later.
                    StartCoroutine(casperToNormal());

                    if (curSound != null)
                        curSound.Stop();
                    badClicks++;
                    sManager.Play(badSounds[soundNr]);
                    badClicksList.Add(target);
                }
            }
        }
    }

    private void doSoundEvent(AudibleSound sound)
    {
        itemTweenDone();
    }

    private IEnumerator casperToNormal()
    {
        yield return new WaitForSeconds(1f);
        casper.CurrentChildIndex = 0;
        
    }

    void itemTweenDone()
    {
        casper.CurrentChildIndex = 0;
        askQ();
    }

    void askQ()
    {
        // The round limit is toAsk; the star total passed is 20.
        if (asked >= toAsk)
        {
            Debug.Log("end game good!");
            StarCounter.setAnswers(20, badClicks);
            Navigator.getInstance().LoadLevel("StarsView");
            return;
        }
        badClicksList = new List<ObjectSequence>();

        // The item index comes from the rule's last block minus one, not from the returned value.
        qRandom.getRandom();

        var index = -1;
        for (int i = 0; i < text.children.Length; i++)
        {
            if (text.children[i].name == items[qRandom.randomRule.getLastBlock() - 1].CurrentChild.name)
                index = i;
        }

        // Stops with an exception if no text child carries the asked item's name.
        if (index == -1)
            throw new System.Exception("Somethign went wrong, couldnt find text called:" + items[qRandom.randomRule.getLastBlock() - 1].CurrentChild.name);


        text.setCurrentChildIndex(index);
        Debug.Log("asking for: " + text.CurrentChild.name);
        Invoke("click",sManager.Play(itemsSounds[this.text.CurrentChildIndex]).Sound.Length);
        // Counted after asking, so the check at the top ends the game on the call after the
        // toAsk-th question.
        asked++;
    }

    void click()
    {
        this.canClick = true;
    }
}
