/*
 * Runs a card-picking round: each card shows one randomly chosen child, and a click counts as
 * right when that card's shown child matches the value last drawn by cardRandom. Start gives every
 * card a SequenceMouseEvent and sends its events to cardClick. OnEnable first makes sure Start has
 * run. It then draws a new target, sets every card's face again, turns clicking back on and clears
 * the memory of wrong cards. Results go to CardClick subscribers: true for the right card, and
 * false for a wrong card that has not been reported before.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BooringLevel : MonoBehaviour
{

    public Randomizer cardRandom = new Randomizer(1, 4);
    [ReadOnly]
    public bool canClick = true;
    public ObjectSequence[] cards;
    public GameObject replayBtn;
    public AudioClip[] animalS = new AudioClip[4];

    private bool lastGood;
    private SequenceMouseEvent[] mouseEventComponents;
    private bool started;

    private SoundClip[] animalSounds = new SoundClip[4];
    private AudibleSound curSound = null;
    public event UnityAction<bool> CardClick;

    // Use this for initialization
    void Start()
    {

        // Unity calls OnEnable before Start, and OnEnable calls Start itself, so this guard stops
        // every card from getting a second cardClick handler and reporting each click twice.
        if (started)
            return;

        mouseEventComponents = new SequenceMouseEvent[cards.Length];
        for (int i = 0; i < cards.Length; i++)
        {
            // Add support for mouse guesters
            SequenceMouseEvent _eventComp = cards[i].gameObject.GetOrAddComponent<SequenceMouseEvent>();
            mouseEventComponents[i] = _eventComp;
            _eventComp.MouseEvent += cardClick;
        }
        started = true;
    }

    private void cardClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick && CardClick != null)
        {
            canClick = false;
            // cardRandom's last value is one higher than the matching child index. For example, a
            // draw of 3 means the right card is the one showing child 2.
            lastGood = target.CurrentChildIndex == cardRandom.randomRule.getLastBlock() - 1;
            if (lastGood)
            {
                Debug.Log("good click");
                nextStep();
            }
            else
            {
                Debug.Log("bad click");
                // Only the first wrong click on a given card is reported to listeners, so the same
                // card is never penalised twice in one round.
                if (!badClicksList.Contains(target))
                {
                    badClicksList.Add(target);
                    nextStep();
                }
                else
                {
                    nextStepNoDispatch();
                }

            }
            // Any click on a card turns off that card's mouse component, so each card can be
            // picked once per round until OnEnable turns them all back on.
            target.gameObject.GetComponent<SequenceMouseEvent>().enabled = false;
        }
    }

    private void nextStep()
    {
        CardClick(lastGood);
        canClick = true;
    }

    private void nextStepNoDispatch()
    {
        canClick = true;
    }

    List<ObjectSequence> badClicksList;

    void OnEnable()
    {
        if (!started)
        {
            Start();
        }
        // The list is replaced each time the round is enabled, so penalties are tracked per round.
        badClicksList = new List<ObjectSequence>();
        canClick = true;
        // Card faces come from a separate local Randomizer, so setting them does not change
        // cardRandom's last value, which is the target.
        Randomizer rand = new Randomizer(1, 4);
        cardRandom.getRandom();
        foreach (ObjectSequence g in cards)
        {
            g.setCurrentChildIndex(rand.getRandom() - 1);
        }
        foreach (SequenceMouseEvent seq in mouseEventComponents)
        {
            seq.enabled = true;
        }
    }
}
