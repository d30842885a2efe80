/*
 * Runs one puzzle screen in rounds: each round plays a spoken prompt describing what one frame
 * shows, and the player must click that frame. Start registers the sound clips, hooks the mouse
 * handlers and calls askQ, which fills the frames, picks askedFrame and schedules click() to
 * enable input once the prompt has played. A correct click reveals one hidden puzzle piece and
 * starts a new round; once every piece is active, input is unhooked, the puzzle frame is hidden
 * and LevelDone is raised. A wrong click plays a buzzer and raises BadClick, at most once per
 * frame per round.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;

public class BooringPuzzleLevel : MonoBehaviour
{
    /// <summary>
    /// Zero selects the easy path in askQ, where prompts give only a count; any other value uses
    /// the colored path. The value is also passed on to showElements.
    /// </summary>
    public int difficulty;

    public PuzzleFrame[] frames;
    public GameObject[] puzzlePieces;
    public GameObject puzzleFrame;
    /// <summary>
    /// Set by askQ each round. frameClick compares clicks against it, and soundReplay builds its
    /// sound names from its activeElements.
    /// </summary>
    [ReadOnly] public PuzzleFrame askedFrame;

    /// <summary>
    /// Stays false while a prompt plays. click() sets it true after the prompt's length, and a
    /// correct click that does not finish the level sets it false again. It gates both frame clicks
    /// and replay.
    /// </summary>
    public bool canClick = false;

    /// <summary>
    /// Registered on the VOICE layer in Start and later looked up by name, so the clip names must
    /// match the keys that askQ and soundReplay build.
    /// </summary>
    public AudioClip[] allS = new AudioClip[35];

    public AudioClip donePuzzleFX;
    public AudioClip badFX;
    public GameObject replayBtn;

    /// <summary>
    /// Holds the clips of the current multi-element prompt. askQ rebuilds it each round and
    /// soundReplay replays it as a playlist.
    /// </summary>
    SoundClipList curSounds = new SoundClipList();

    Randomizer pieceRandom;

    SoundManager sManager;
    SoundClip[] allSounds = new SoundClip[35];

    SoundClip donePuzzleFXClip,badFXClip;


    public event UnityAction LevelDone;
    public event UnityAction BadClick;

    /// <summary>
    /// A count paired with a color. askQ rejects any color already paired with the chosen count in
    /// ballonDataList.
    /// </summary>
    public struct BallonData
    {
        public int ballonCount;
        public int ballonColor;

        public BallonData(int ballonCount, int ballonColor ) {
            this.ballonCount = ballonCount;
            this.ballonColor = ballonColor;
        }
    }

    List<BallonData> ballonDataList = new List<BallonData>();

    /// <summary>
    /// Bounds 1 and 10; the hard path treats 1 and 10 as the extreme counts when it makes the
    /// off-by-one decoy.
    /// </summary>
    Randomizer countRandom = new Randomizer(1, 10, false);
    Randomizer frameRandom = new Randomizer(1, 3, false);
    Randomizer colorRandom = new Randomizer(1, 6, false);

    /// <summary>
    /// Counts already asked on the easy path. Each one is blocked in the fresh countRandom that
    /// every easy round builds.
    /// </summary>
    List<int> usedIndex = new List<int>();

    public void Start()
    {
        // SFX and VOICE clips go to separate layers, and voice clips are later found through the
        // VOICE layer by name.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        donePuzzleFXClip = sManager.addSound(donePuzzleFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        
        // Each clip is stored at the same index in allSounds, so allS may hold at most 35 entries.
        for(int i = 0; i < allS.Length; i++) {
            allSounds[i] = sManager.addSound(allS[i], "VOICE");
        }

        foreach (GameObject g in puzzlePieces)
        {
            g.SetActive(false);
        }

        foreach (PuzzleFrame f in frames)
        {
            // Every frame's enter, exit and click events go to frameClick. They are removed again
            // when the level completes.
            f.gameObject.GetOrAddComponent<PuzzleFrameMouseEvent>().MouseEvent += frameClick;
        }

        replayBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += soundReplay;

        MouseEventProccessor.Instance.captureMouseMouveEvents = true;

        // Results start at 1, so frameClick subtracts 1 to index puzzlePieces.
        pieceRandom = new Randomizer(1, puzzlePieces.Length, false);

        askQ();
    }

    /// <summary>
    /// Frames clicked wrongly this round. askQ recreates it, and it stays null until askQ first
    /// runs from Start.
    /// </summary>
    List<PuzzleFrame> badClicks;

    private void frameClick(PuzzleFrame target,MouseEventType type)
    {
        // Clears every highlight before lighting the target, so at most one frame is highlighted
        // at a time.
        if (type == MouseEventType.ENTER) {
            foreach (PuzzleFrame f in frames) {
                f.setHighlight(0);
            }

            target.setHighlight(1);
        }

        if (type == MouseEventType.EXIT) {
            foreach (PuzzleFrame f in frames) {
                f.setHighlight(0);
            }
        }

        // Clicks are ignored until click() has run after the prompt.
        if (type == MouseEventType.CLICK && canClick) {
            if (target == askedFrame) {
                // Reveals one piece, then checks whether any piece is still hidden.
                puzzlePieces[pieceRandom.getRandom() - 1].SetActive(true);
                bool allActive = true;
                foreach (GameObject g in puzzlePieces) {
                    if (!g.activeSelf) {
                        allActive = false;
                    }
                }

                // Unhooks the replay and frame handlers so this level takes no more input, hides
                // the puzzle and notifies listeners.
                if (allActive) {
                
                    Debug.Log("level complete");
                    replayBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent -= soundReplay;

                    sManager.Play(donePuzzleFXClip);
                    foreach (PuzzleFrame f in frames) {
                        f.gameObject.GetOrAddComponent<PuzzleFrameMouseEvent>().MouseEvent -= frameClick;
                    }

                    puzzleFrame.SetActive(false);

                    if(LevelDone != null) {
                        LevelDone();
                    }
                } else {
                    Debug.Log("good click");
                    // Input stays off until the Invoke scheduled in askQ calls click().
                    canClick = false;
                    askQ();
                }
            } else {
                Debug.Log("bad click!");

                // A repeated click on the same wrong frame in one round plays no sound and is not
                // counted again.
                if (!badClicks.Contains(target)) {
                    badClicks.Add(target);
                    sManager.Play(badFXClip);
                    if(BadClick != null) {
                        BadClick();
                    }
                }
            }
        }
    }

    AudibleSound currentPlaying;
    SoundPlaylist currentPlaylist;

    private void soundReplay(GameObject target,MouseEventType type) {
        if(type == MouseEventType.CLICK && canClick) {
            Debug.Log(GetInstanceID());
            if (currentPlaying != null) {
                currentPlaying.Stop();
            }

            // Finds the manager on the object named SCRIPT. The manager increments levelsShown
            // after activating a level, so it is 1 during the easy level and 2 during the hard
            // one.
            int levelsShown = GameObject.Find("SCRIPT").GetComponent<BooringPuzzleLevelManager>().levelsShown;
            if (levelsShown <= 1) {
                // Easy key: a count of 4 with an element object named E gives "4_E".
                currentPlaying = sManager.getLayerByName("VOICE").getSoundByName(askedFrame.activeElements.Count + "_" + askedFrame.activeElements[0].gameObject.name).Play();
            } else {

                if (askedFrame.activeElements.Count == 1) {
                    // Adds the part of the child's name before its first underscore. A child named
                    // "C_x" gives "1_E_C".
                    currentPlaying = sManager.getLayerByName("VOICE").getSoundByName(askedFrame.activeElements.Count + "_" + askedFrame.activeElements[0].gameObject.name + "_" + askedFrame.activeElements[0].CurrentChild.name.Split('_')[0]).Play();
                } else {
                    if (currentPlaylist != null) {
                        currentPlaylist.Stop();
                    }

                    // Replays the count and color-element clips that askQ stored in curSounds.
                    currentPlaylist = sManager.createPlaylist(curSounds.getList());
                    currentPlaylist.Play();
                }
            }
        }
    }

    private void askQ() {
        Debug.Log(GetInstanceID());

        badClicks = new List<PuzzleFrame>();

        curSounds = new SoundClipList();
        // The easy path replaces countRandom anyway, so this refill matters only to the hard path.
        if (countRandom.randomRule.getNumbersLeft() < 3) {
            countRandom = new Randomizer(1, 10, false);
        }

        if (!frameRandom.randomRule.hasNumbersLeft()) {
            frameRandom = new Randomizer(1, 3, false);
        }

        // Easy: each frame gets a count drawn from a fresh countRandom that blocks every count
        // asked before. The asked frame's count is then recorded.
        if (difficulty == 0) {
            //easy level
            askedFrame = frames[frameRandom.getRandom()-1];
            countRandom = new Randomizer(1, 10, false);

            foreach(int u in usedIndex) {
                countRandom.randomRule.addBlock(u);
            }

            foreach (PuzzleFrame f in frames) {
                f.showElements(0, countRandom.getRandom(), difficulty, 0);
            }
            usedIndex.Add(askedFrame.activeElements.Count);

            Debug.Log("asking for: " + askedFrame.activeElements.Count + "_" + askedFrame.activeElements[0].gameObject.name);
            sManager.getLayerByName("VOICE").getSoundByName(askedFrame.activeElements.Count + "_" + askedFrame.activeElements[0].gameObject.name).Play();
            SoundClip askedClip = sManager.getLayerByName("VOICE").getSoundByName(askedFrame.activeElements.Count + "_" + askedFrame.activeElements[0].gameObject.name);
            // Clicking is enabled only after the prompt's length has passed. Renaming click()
            // would also require changing this string.
            Invoke("click", askedClip.Length);
        } else {
            //hard levels
            int count = countRandom.getRandom();


            int color;
            bool colorFound;

            // Draws again while the color is already paired with count in ballonDataList.
            // colorRandom is reset whenever it is empty, so there is always a number to draw.
            do {
                colorFound = false;
                if (!colorRandom.randomRule.hasNumbersLeft()) {
                    colorRandom.randomRule.Reset();
                }

                color = colorRandom.getRandom();

                foreach (BallonData data in ballonDataList) {
                    if (data.ballonCount == count && data.ballonColor == color) {
                        colorFound = true;
                    }
                }
            } while (colorFound);


            // A fresh frame draw for this round. The first frame drawn becomes askedFrame; the
            // next two get decoys.
            Randomizer fr = new Randomizer(1, 3, false);

            for (int i = 0; i < 3; i++) {
                PuzzleFrame f = frames[fr.getRandom()-1];
                if (i == 0) {
                    askedFrame = f;

                    f.showElements(1, count, difficulty, colorRandom.randomRule.getLastBlock());
                }

                // This decoy has the same color but a count one away. With a last count of 10 it
                // shows 9, with 1 it shows 2, and otherwise it shows count-1 or count+1 with equal
                // odds.
                if (i == 1) {
                    //fake
                    if (countRandom.randomRule.getLastBlock() == 10) {
                        f.showElements(1, count - 1, difficulty, colorRandom.randomRule.getLastBlock());
                    } else if (countRandom.randomRule.getLastBlock() == 1) {
                        f.showElements(1, count + 1, difficulty, colorRandom.randomRule.getLastBlock());
                    } else {
                        f.showElements(1, UnityEngine.Random.value <= .5f ? count - 1 : count + 1, difficulty, colorRandom.randomRule.getLastBlock());
                    }

                    
                }

                // This decoy has the same count but a color chosen again by the same rule.
                if (i == 2) {
                    int color2;
                    
                    //fake
                    do {
                        colorFound = false;
                        if (!colorRandom.randomRule.hasNumbersLeft()) {
                            colorRandom.randomRule.Reset();
                        }

                        color2 = colorRandom.getRandom();

                        foreach (BallonData data in ballonDataList) {
                            if (data.ballonCount == count && data.ballonColor == color2) {
                                colorFound = true;
                            }
                        }
                    } while (colorFound);
                    f.showElements(1, count, difficulty, color2);
                }
            }

            // One element: a single clip keyed as count, element and color prefix, such as
            // "1_E_C".
            if (askedFrame.activeElements.Count == 1) {
                Debug.Log("asking for: " + askedFrame.activeElements.Count + "_" + askedFrame.activeElements[0].gameObject.name + "_" + askedFrame.activeElements[0].CurrentChild.name.Split('_')[0]);
                sManager.getLayerByName("VOICE").getSoundByName(askedFrame.activeElements.Count +  "_" + askedFrame.activeElements[0].gameObject.name + "_" + askedFrame.activeElements[0].CurrentChild.name.Split('_')[0]).Play();
                SoundClip askedClip = sManager.getLayerByName("VOICE").getSoundByName(askedFrame.activeElements.Count + "_" + askedFrame.activeElements[0].gameObject.name + "_" + askedFrame.activeElements[0].CurrentChild.name.Split('_')[0]);
                Invoke("click", askedClip.Length);
            } else {
                // Several elements: one clip for the count and then one for prefix and element,
                // such as "3" followed by "C_E". Any earlier playlist is stopped, and clicking
                // waits for the playlist's total length.
                Debug.Log("asking for: " + askedFrame.activeElements.Count + ", " + askedFrame.activeElements[0].CurrentChild.name.Split('_')[0] + "_" + askedFrame.activeElements[0].gameObject.name);


                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(askedFrame.activeElements.Count.ToString()));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(askedFrame.activeElements[0].CurrentChild.name.Split('_')[0] + "_" + askedFrame.activeElements[0].gameObject.name));

                if (currentPlaylist != null) {
                    currentPlaylist.Stop();
                }

                currentPlaylist = sManager.createPlaylist(curSounds.getList());
				
				Invoke("click", currentPlaylist.totalLength);
                currentPlaylist.Play();

            }

            

            
        }
    }

    /// <summary>
    /// Called only by name through Invoke in askQ.
    /// </summary>
    private void click()
    {
        canClick = true;
    }
}
