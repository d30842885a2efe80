/*
 * Sequences the game: one randomly chosen easy level, then one hard level, then the score screen.
 * Start loops the background music and subscribes to every level's LevelDone and BadClick events.
 * When a level finishes, the manager plays the particle effect, and that effect's done event calls
 * showLevel to open the next stage. Bad clicks from all levels add up and are passed to
 * StarCounter together with 36.
 */
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Interface.Navigation;
using EduUtils.Events;
using EduUtils.Sound;

public class BooringPuzzleLevelManager : MonoBehaviour
{
    public BooringPuzzleLevel[] easyLevels;
    public BooringPuzzleLevel[] hardLevels;
    public ParticleSystemEvent goodEffect;

    /// <summary>
    /// Counts the levels activated so far and is incremented after each one. BooringPuzzleLevel
    /// reads it to choose the format of its prompt sounds.
    /// </summary>
    [ReadOnly] public int levelsShown;
    Randomizer easyLevelRandom, hardLevelRandom;

    public AudioClip bg;

    int badClicks;

    SoundManager sManager;
    SoundClip bgClip;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");

		
        sManager.getLayerByName("BACKGROUND").Volume = .126f;
        sManager.Play(bgClip).loop = true;

        easyLevelRandom = new Randomizer(1, easyLevels.Length, false);
        hardLevelRandom = new Randomizer(1, hardLevels.Length, false);

        foreach (BooringPuzzleLevel level in easyLevels) {
            level.LevelDone += LevelComplete;
            level.BadClick += doBadClick;
        }

        foreach (BooringPuzzleLevel level in hardLevels) {
            level.LevelDone += LevelComplete;
            level.BadClick += doBadClick;
        }

        showLevel();

        goodEffect.ParticleSystemDone += effetDone;
    }

    private void doBadClick() {
        badClicks++;
    }

    private void effetDone(ParticleSystemEvent target) {
        showLevel();
    }

    private void LevelComplete()
    {
        goodEffect.attachedParticleSystem.Play();
    }

    private void showLevel()
    {
        Debug.Log("Show level("+ levelsShown+")!");
        foreach (BooringPuzzleLevel le in easyLevels) {
            le.gameObject.SetActive(false);
        }

        foreach (BooringPuzzleLevel he in hardLevels) {
            he.gameObject.SetActive(false);
        }

        // With 0 levels shown, an easy level opens; with 1, a hard one opens. At 2 the score is
        // recorded, StarsView is loaded, and the method returns before incrementing.
        if (levelsShown < 1) {
            easyLevels[easyLevelRandom.getRandom()-1].gameObject.SetActive(true);
        } else if (levelsShown < 2) {
            hardLevels[hardLevelRandom.getRandom() - 1].gameObject.SetActive(true);
        } else {
            StarCounter.setAnswers(36, badClicks);
            Navigator.getInstance().LoadLevel("StarsView");
            Debug.Log("end game!");
            return;
        }

        levelsShown++;
    }
}
