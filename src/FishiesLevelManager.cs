/*
 * Steps through the level list in types. BOORING entries reuse the single booringLevel object, and
 * FUN entries create a copy of the next LineDragger prefab. Start registers the sounds, wires the
 * four buttons and the card-click event, then calls renderLevel. Card results and fun-level
 * results raise levelIndex and call renderLevel again, which removes the old level and shows the
 * next one. Past the last entry, renderLevel passes badClicks to StarCounter and loads StarsView.
 * The animal drawn in the card round is reused by the sound button and by the next fun level's
 * animal.
 */
using EduUtils.Events;
using EduUtils.Interface.Navigation;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class FishiesLevelManager : MonoBehaviour
{
    public LineDragger[] levels;
    public GameObject playButton;
    public GameObject restartButton;
    public GameObject stopButton;
    public GameObject soundButton;
    public BooringLevel booringLevel;
    /// <summary>
    /// Indexes levels. It only advances when a fun level finishes well, separately from levelIndex.
    /// </summary>
    public int funLevelIndex;
    public int levelIndex;

    [ReadOnly]
    public GameObject currentLevel;
    public AudioClip[] animalsSound;
    public AudioClip bg;
    public AudioClip pickFXLevel;
    public AudioClip goodFXLevel;
    public AudioClip badFXLevel;
    public AudioClip goodFX;
    public AudioClip badFX;

    public enum LevelType
    {
        BOORING, FUN
    }


    public LevelType[] types;

    /// <summary>
    /// Only valid while levelIndex &lt; types.Length, so renderLevel and the button handlers check
    /// that first.
    /// </summary>
    public LevelType currentLevelType
    {
        get
        {
            return types[levelIndex];
        }
    }

    LineDragger currentFunLevel;

    SoundManager sManager;
    SoundClip bgClip;
    SoundClip[] animalsSoundClips;
    SoundClip pickFXClipLevel;
    SoundClip goodFXClipLevel;
    SoundClip badFXClipLevel;

    SoundClip goodFXClip, badFXClip;

    AudibleSound animalSound = null;

    /// <summary>
    /// Holds fun-level indices that have already cost a penalty, so repeated failures of the same
    /// level count once.
    /// </summary>
    List<int> badLevelsList = new List<int>();

    /// <summary>
    /// Total penalties from wrong cards and first failures of fun levels. This is the second
    /// argument given to StarCounter.setAnswers.
    /// </summary>
    int badClicks = 0;

    /// <summary>
    /// Cleared when the game ends, so the restart button stops working.
    /// </summary>
    public bool canClick = true;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClipLevel = sManager.addSound(goodFXLevel, "SFX");
        badFXClipLevel = sManager.addSound(badFXLevel, "SFX");
        pickFXClipLevel = sManager.addSound(pickFXLevel, "SFX");

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        animalsSoundClips = sManager.addSounds(animalsSound, "SFX").ToArray();

        sManager.getLayerByName("BACKGROUND").Volume = .126f;
        sManager.Play(bgClip).loop = true;

        soundButton.AddComponent<MouseEventSystem>().MouseEvent += doSoundButtonClick;
        playButton.AddComponent<MouseEventSystem>().MouseEvent += playButonClick;
        restartButton.AddComponent<MouseEventSystem>().MouseEvent += restartButtonClick;
        stopButton.AddComponent<MouseEventSystem>().MouseEvent += stopButtonClick;

        booringLevel.CardClick += BooringLevel_CardClick;

        renderLevel();
    }

    private void doSoundButtonClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && levelIndex < types.Length && currentLevelType == LevelType.BOORING)
        {
            if (animalSound == null)
            {
                // Plays the clip for the current target. For example, a last draw of 2 plays
                // animalsSoundClips[1].
                animalSound = sManager.Play(animalsSoundClips[booringLevel.cardRandom.randomRule.getLastBlock() - 1]);
            }
            else
            {
                // A new play only starts once the previous one has finished, so repeated presses
                // do not stack sounds.
                if (!animalSound.isPlaying)
                {
                    animalSound = sManager.Play(animalsSoundClips[booringLevel.cardRandom.randomRule.getLastBlock() - 1]);
                }
            }
            Debug.Log("Asking for:" + booringLevel.cards[0].children[booringLevel.cardRandom.randomRule.getLastBlock() - 1].name);
        }
    }

    private void renderLevel()
    {
        if (currentLevel != null)
        {
            // The card round is a shared scene object, so it is only deactivated. Fun levels are
            // instances and are destroyed. Deactivating also means the next SetActive(true) runs
            // BooringLevel.OnEnable again.
            if (currentLevel.GetComponent<BooringLevel>() != null)
            {
                currentLevel.SetActive(false);
            }
            else
            {
                Destroy(currentLevel);
            }
        }

        if (levelIndex < types.Length)
        {
            if (currentLevelType == LevelType.BOORING)
            {
                currentLevel = booringLevel.gameObject;
            }
            else
            {
                currentFunLevel = Instantiate(levels[funLevelIndex]);
                currentFunLevel.LevelDone += funLevelDone;
                currentFunLevel.HitGood += HitEvent;
                currentLevel = currentFunLevel.gameObject;
                // The fun level shows the same animal that was the target of the card round before
                // it, since the target is only redrawn when the card round is re-enabled.
                currentFunLevel.animal.setCurrentChildIndex(booringLevel.cardRandom.randomRule.getLastBlock() - 1);
                // A fun level starts with the play button shown and the stop button hidden.
                // playButonClick and stopButtonClick then swap them.
                playButton.SetActive(true);
                stopButton.SetActive(false);
            }
            // For a card round, activation runs OnEnable, which draws a new target before the call
            // below, so the prompt sound matches the new target.
            currentLevel.SetActive(true);
            if (currentLevelType == LevelType.BOORING)
            {
                doSoundButtonClick(null, MouseEventType.CLICK);
            }
        }
        else
        {
            Debug.Log("End game!");
            // 20 is passed as the total number of answers, together with the penalty count.
            StarCounter.setAnswers(20, badClicks);
            Navigator.getInstance().LoadLevel("StarsView");
            canClick = false;
        }
    }

    private void HitEvent(bool good)
    {
        if (good)
        {
            sManager.Play(pickFXClipLevel);
        }
        else
        {
            sManager.Play(badFXClipLevel);
        }
    }

    private void BooringLevel_CardClick(bool good)
    {
        if (good)
        {
            sManager.Play(goodFXClipLevel);
            levelIndex++;
            renderLevel();
        }
        else
        {
            sManager.Play(badFXClipLevel);
            // Each reported wrong card adds a penalty. BooringLevel already filters out repeat
            // clicks on the same card.
            badClicks++;
        }
    }

    private void funLevelDone(bool good)
    {
        if (good)
        {
            Debug.Log("level finish good");
            sManager.Play(goodFXClip);
            levelIndex++;
            funLevelIndex++;
        }
        else
        {
            Debug.Log("level finish bad");
            sManager.Play(badFXClip);
            // On failure neither index advances, so the delayed renderLevel rebuilds the same fun
            // level. The penalty is counted only the first time that level fails.
            if (!badLevelsList.Contains(funLevelIndex))
            {
                badLevelsList.Add(funLevelIndex);
                badClicks++;
            }
        }
        // The one-second delay lets the result sound play before the level is swapped. Invoke
        // finds the method by its name string, so renaming renderLevel would break this call
        // silently.
        Invoke("renderLevel", 1);
    }

    private void stopButtonClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && levelIndex < types.Length && currentLevelType == LevelType.FUN)
        {
            currentFunLevel.Pause();
            stopButton.SetActive(false);
            playButton.SetActive(true);
        }
    }

    private void restartButtonClick(GameObject target, MouseEventType type)
    {
        // Restarting rebuilds the current fun level through renderLevel: the old instance is
        // destroyed and a fresh one is created at the same funLevelIndex.
        if (type == MouseEventType.CLICK && levelIndex < types.Length && currentLevelType == LevelType.FUN && canClick)
        {
            renderLevel();
        }
    }

    private void playButonClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && levelIndex < types.Length && currentLevelType == LevelType.FUN)
        {
            currentFunLevel.Play();
            stopButton.SetActive(true);
            playButton.SetActive(false);
        }
    }
}
