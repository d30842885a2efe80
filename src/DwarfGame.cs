/*
 * Runs a listening game over two levels. Each round dresses every dwarf in colors from
 * predefColors, then plays voice clips naming a clothing color of one randomly chosen dwarf. The
 * player must click that dwarf. Level 0 names one clothing part and level 1 names two. Clicks are
 * accepted only after the clip has finished, through Invoke of click. A correct click shows the
 * dwarf's eyes, and its particle effect's completion calls askQ again. Once every dwarf's eyes are
 * shown, the game either rebuilds the dwarfs for the next level or reports bad clicks and loads
 * the "StarsView" scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Interface.Navigation;

public class DwarfGame : MonoBehaviour {

    public Dwarf[] dwarfs;
    public DwarfColor[] predefColors;

    private Randomizer dwarfRandom;
    public Dwarf selectedDwarf;

    [ReadOnly]
    public int currentLevel = 0;

    [ReadOnly]
    public bool canClick;

    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;
    /// <summary>
    /// Each clip is registered on the "VOICE" layer in Start. askQ later looks clips up by names
    /// such as "&lt;color&gt;_SHIRT" and "and", so the names must match.
    /// </summary>
    public AudioClip[] allS = new AudioClip[25];
    private SoundClip[] allSounds = new SoundClip[25];
    /// <summary>
    /// Holds the clips of the current question so the replay button can rebuild the same playlist.
    /// </summary>
    private List<SoundClip> curSounds = new List<SoundClip>();

    /// <summary>
    /// Holds the distinct wrong dwarfs clicked for the current question, so repeated clicks on one
    /// dwarf count once. It is cleared on a correct click.
    /// </summary>
    private List<Dwarf> badClicksList = new List<Dwarf>();

    public GameObject replayBtn;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;

    private int badClicks;

    private SoundPlaylist currentPlaylist;

	// Use this for initialization
	void Start () {
        // The sound manager is reset before sounds are registered.
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126F;
        sManager.Play(bgClip).loop = true;

        for (int i = 0; i < allS.Length; i++)
        {
            allSounds[i] = sManager.addSound(allS[i], "VOICE");
        }

        // Replay and dwarf click handlers are hooked up before the first question is asked.
        replayBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += replaySound;

        foreach (Dwarf d in dwarfs)
        {
            d.gameObject.AddComponent<DwarfMouseEvent>().MouseEvent += dwarfClick;
        }

        MakeDwarfs();
        askQ();
	}

    private void replaySound(GameObject target, MouseEventType type)
    {
        // Replay works only while clicks are allowed, so the question cannot be replayed while it
        // is being asked.
        if (type == MouseEventType.MouseDown && canClick)
        {
            if (currentPlaylist != null)
            {
                currentPlaylist.Stop();
            }

            currentPlaylist = sManager.createPlaylist(curSounds);
            currentPlaylist.Play();
        }
    }

    private void dwarfClick(Dwarf target, MouseEventType type)
    {
        if (type != MouseEventType.MouseDown || !canClick)
            return;

        // Dwarfs already found keep their eyes shown, so clicks on them are ignored.
        if (target.eyes.activeSelf)
            return;
        

        if (selectedDwarf == target)
        {
            badClicksList.Clear();
            //correct!
            selectedDwarf.eyes.SetActive(true);

            selectedDwarf.goodEffect.attachedParticleSystem.Play();
            selectedDwarf.goodEffect.ResetEvent();
            // goodEffectDone runs askQ only after the particle effect ends, so the next question
            // waits for the effect.
            selectedDwarf.goodEffect.ParticleSystemDone += goodEffectDone;

            // Clicks stay disabled until the next question's audio finishes and click() runs.
            canClick = false;
            sManager.Play(goodFXClip);
        }
        else
        {
            if (badClicksList.Contains(target))
                return;

            badClicksList.Add(target);

            //incorrect!
            Debug.Log("bad click!");

            sManager.Play(badFXClip);

            // badClicks is never reset and is passed to StarCounter at the end of the game.
            badClicks++;
        }
    }

    private void goodEffectDone(ParticleSystemEvent target)
    {
        selectedDwarf.goodEffect.attachedParticleSystem.Stop();

        askQ();
    }

    public void MakeDwarfs()
    {
        // askQ indexes dwarfs with dwarfRandom.getRandom()-1, so this range picks which dwarf is
        // asked about.
        dwarfRandom = new Randomizer(1, 7);
        Dwarf.ElementType[] types = new Dwarf.ElementType[] { Dwarf.ElementType.SHIRT, Dwarf.ElementType.PANTS, Dwarf.ElementType.SHOES };
        if (currentLevel == 0)
        {
            foreach (Dwarf.ElementType type in types)
            {
                // A fresh randomizer is used for each clothing part, and its 1-based result minus
                // one indexes predefColors.
                Randomizer r = new Randomizer(1, predefColors.Length);
                foreach (Dwarf d in dwarfs)
                {
                    d.setColor(type, predefColors[r.getRandom() - 1]);
                    d.eyes.SetActive(false);
                }
            }
        }
        else
        {
            // At level 1 one clothing part is chosen here. On each dwarf that part is colored with
            // getRandom(true) while the other parts use getRandom().
            Randomizer changeTypeRandom = new Randomizer(1, 3);
            changeTypeRandom.getRandom(); //so we can get the number of the block with the next call

            foreach (Dwarf.ElementType type in types)
            {
                Randomizer r = new Randomizer(1, predefColors.Length);
                foreach (Dwarf d in dwarfs)
                {
                    // For example, if getLastBlock() returns 2, then 2-1 casts to PANTS, so only
                    // the pants take the getRandom(true) branch.
                    if (type == ((Dwarf.ElementType)(changeTypeRandom.randomRule.getLastBlock() - 1)))
                    {
                        d.setColor(type, predefColors[r.getRandom(true) - 1]);
                    }
                    else
                    {
                        d.setColor(type, predefColors[r.getRandom() - 1]);
                    }
                    d.eyes.SetActive(false);
                }
            }
        }

    }

    private void askQ() {
        Randomizer typeRandomizer = new Randomizer(1, 3);

        // The round is complete only when every dwarf's eyes are active.
        bool fulfilled = true;

        foreach (Dwarf d in dwarfs)
        {
            if (!d.eyes.activeSelf)
            {
                fulfilled = false;
            }
        }

        if (fulfilled)
        {
            // Level 0 advances to level 1 once. Completing level 1 ends the game and returns
            // before any new question is built.
            if (currentLevel < 1)
            {
                currentLevel++;
                MakeDwarfs();
            }
            else
            {
                Debug.Log("end game good!");
                StarCounter.setAnswers(42, badClicks);
                Navigator.getInstance().LoadLevel("StarsView");
                return;
            }
        }

        // A new list replaces the old one, so replay uses only this question's clips.
        curSounds = new List<SoundClip>();
        if (currentLevel == 0)
        {
            selectedDwarf = dwarfs[dwarfRandom.getRandom()-1];
            // For example, if getRandom() returns 2, then 2-1 is 1, which casts to PANTS.
            Dwarf.ElementType first = ((Dwarf.ElementType)(typeRandomizer.getRandom() - 1));
            string firstType = first.ToString();
            // For example, a PANTS color named "blue" gives "blue_PANTS", which must be the name
            // of a registered VOICE clip.
            string fullAnswer = selectedDwarf.elementColors[first].name + "_" + firstType;
            Debug.Log("ask: " + fullAnswer);

            curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(fullAnswer));

            if (currentPlaylist != null)
            {
                currentPlaylist.Stop();
            }
            currentPlaylist = sManager.createPlaylist(curSounds);

            currentPlaylist.Play();

            // Clicks are re-enabled only after the playlist's totalLength has elapsed.
            Invoke("click", currentPlaylist.totalLength);
        }
        else
        {
            selectedDwarf = dwarfs[dwarfRandom.getRandom()-1];
            Dwarf.ElementType first = ((Dwarf.ElementType)(typeRandomizer.getRandom() - 1));
            string firstType = first.ToString();
            string firstSubtype = selectedDwarf.elementColors[first].name;

            Dwarf.ElementType second = ((Dwarf.ElementType)(typeRandomizer.getRandom() - 1));
            string secondType = second.ToString();
            string secondSubtype = selectedDwarf.elementColors[second].name;

            string firstFullAnswer = firstSubtype + "_" + firstType;
            string secondFullAnswer = secondSubtype + "_" + secondType;

            Debug.Log("ask: " + firstFullAnswer + " and " + secondFullAnswer);

            curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(firstFullAnswer));
            // The two answers are joined by the separate "and" clip, so three clips play in
            // sequence.
            curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName("and"));
            curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(secondFullAnswer));

            if (currentPlaylist != null)
            {
                currentPlaylist.Stop();
            }
            currentPlaylist = sManager.createPlaylist(curSounds);
            currentPlaylist.Play();

            Invoke("click", currentPlaylist.totalLength);
        }
    }

    /// <summary>
    /// This method is called by name through Invoke, so renaming it would break the string lookup.
    /// </summary>
    void click()
    {
        canClick = true;
    }
	
	// Update is called once per frame
	void Update () {
        
	}

    /// <summary>
    /// Serializable so predefColors can be edited in the inspector.
    /// </summary>
    [System.Serializable]
    public struct DwarfColor
    {
        public float red;
        public float green;
        public float blue;
        public string name;

        public DwarfColor(float red, float green, float blue, string name)
        {
            this.red = red;
            this.green = green;
            this.blue = blue;
            this.name = name;
        }

        public override bool Equals(object obj)
        {
            DwarfColor other = (DwarfColor)obj;

            // Equality compares only the RGB channels. Two colors with different names but equal
            // channels are equal.
            return other.red == red && green == other.green && blue == other.blue;
        }
        public override int GetHashCode()
        {
            // For example, red=1, green=1, blue=1 gives RoundToInt(1) + RoundToInt(3) = 4. Colors
            // with equal channels get equal hashes, which matches Equals.
            return Mathf.RoundToInt(red * green * blue * blue) + Mathf.RoundToInt(red + green + blue);
        }
    }
}
