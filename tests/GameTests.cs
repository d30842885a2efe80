/*
 * Plays each game from its start to the stars screen through a Play session by sending text
 * commands (wait, click, hover, drag, key) and picks every answer from the sounds heard and the
 * object lines the scene shows, not from a stored solution. Each test loops until the host reports
 * the game done. On the first round most tests click a wrong target twice and expect a single bad
 * sound, and the final stars line counts that pair as one mistake. The right answer is then
 * clicked and a wait lets the next prompt play; its sounds feed the next pass of the loop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a game: played from its start to the stars screen with a wrong pick, answering from what
/// the game says and shows.
/// </summary>
public class GameTests
{
    [Fact]
    public void DwarfGameFindsEveryDwarfInBothRoundsAndCountsOneMistake()
    {
        using Play play = new Play("DwarfGame");
        // The game's own colour table turns a spoken colour name into the tint the dwarf parts are
        // drawn with.
        DwarfGame.DwarfColor[] colours = GameObject.Find("DwarfGame").GetComponent<DwarfGame>().predefColors;
        List<string> heard = play.Do("wait 3.2");
        bool wrong = false;
        while (!play.Host.Done)
        {
            // A prompt ends in _SHIRT, _PANTS or _SHOES; the part before the underscore is a
            // colour name looked up in the table.
            List<string> asked = Play.Sounds(heard).Where(s => s.EndsWith("_SHIRT") || s.EndsWith("_PANTS") || s.EndsWith("_SHOES")).ToList();
            // A dwarf fits when, for every asked garment, its object named dwarfN_ plus the
            // lowercased garment shows that colour as its tint; Assert.Single then demands that
            // the prompts leave exactly one of the seven dwarfs.
            List<string> fitting = Enumerable.Range(1, 7).Select(i => "dwarf" + i).Where(d => asked.All(a =>
            {
                DwarfGame.DwarfColor c = colours.First(k => k.name == a.Split('_')[0]);
                return Play.Seen(d + "_" + a.Split('_')[1].ToLower()).EndsWith("tint=" + new Color(c.red, c.green, c.blue));
            })).ToList();
            Assert.Single(fitting);
            if (!wrong)
            {
                string other = Enumerable.Range(1, 7).Select(i => "dwarf" + i).First(d => d != fitting[0]);
                // Here the game's output must contain the text "bad click!" rather than a bad
                // sound.
                Assert.Contains("bad click!", play.Do("click " + other, "click " + other));
                wrong = true;
            }
            heard = play.Do("click " + fitting[0], "wait 4.5");
        }
        // 42 answers over both rounds and one bad, as the two wrong clicks count once.
        Assert.Equal("StarsView: answers=42 bad=1", play.Stars());
    }

    [Fact]
    public void AnimalsAndRoomsPlaysItsThreeLevelsAndCountsOneMistake()
    {
        using Play play = new Play("AnimalsAndRooms");
        // An asked item found here needs a second click on the room it belongs to; any other item
        // is answered by its button alone.
        Dictionary<string, string> rooms = new Dictionary<string, string>
        {
            ["bed"] = "bedroom", ["pillow"] = "bedroom", ["sofa"] = "livingroom", ["tv"] = "livingroom",
            ["armchair"] = "livingroom", ["pot"] = "kitchen", ["plate"] = "kitchen", ["bathtub"] = "bathroom",
        };
        List<string> heard = play.Do("wait 1.2");
        bool wrong = false;
        while (!play.Host.Done)
        {
            // The prompt is the last sound heard other than bg, good and bad.
            string asked = Play.Sounds(heard).Last(s => s != "bg" && s != "good" && s != "bad");
            // Showing with a name gives the lvl buttons showing it, and exactly one must match;
            // with null, as below, it gives all of them.
            string button = Assert.Single(Play.Showing("lvl", asked));
            if (!wrong)
            {
                string other = Play.Showing("lvl", null).First(b => b != button);
                Assert.Equal(new[] { "bad" }, Play.Sounds(play.Do("click " + other, "click " + other)));
                wrong = true;
            }
            heard = play.Do("click " + button);
            if (rooms.ContainsKey(asked))
            {
                heard = play.Do("click room_" + rooms[asked]);
            }
            heard = play.Do("wait 3");
        }
        Assert.Equal("StarsView: answers=60 bad=1", play.Stars());
    }

    /// <summary>
    /// Counts the object lines that begin with what followed by " (", optionally end in shows= plus
    /// look, and lie less than 2 units to either side of the frame's x. A frame at x 0 counts a
    /// flower at x 1.5 but not one at x 2, since the bound is strict. Host.Look is read again on
    /// each call, so the count follows the current scene.
    /// </summary>
    static int CountIn(string frame, string what, string look)
    {
        return Host.Look().Count(l => l.StartsWith(what + " (") && (look == null || l.EndsWith("shows=" + look))
            && System.Math.Abs(Play.X(l) - Play.X(Play.Seen(frame))) < 2);
    }

    [Fact]
    public void BooringPuzzleLevelManagerPlaysBothRoundsAndLightsTheHoveredFrame()
    {
        using Play play = new Play("BooringPuzzleLevelManager");
        // Hovering SCRIPT first moves the pointer off every frame, so no lit frame may show after
        // the wait.
        List<string> heard = play.Do("hover SCRIPT", "wait 1.2");
        Assert.DoesNotContain(Host.Look(), l => l.Contains("_lit "));
        foreach (string hovered in new[] { "easy_frame1", "easy_frame3" })
        {
            play.Do("hover " + hovered);
            // Hovering a frame must light its own _lit twin and no other.
            Assert.Equal(new[] { hovered + "_lit" }, Host.Look().Where(l => l.Contains("_lit ")).Select(l => l.Split(' ')[0]));
        }
        bool wrong = false;
        List<string> easyCounts = new List<string>();
        while (!play.Host.Done)
        {
            List<string> voice = Play.Sounds(heard).Where(s => s != "bad" && s != "puzzleDone").ToList();
            string[] asked = voice.Last().Split('_');
            // Which frame set is in use depends on whether an object named easy still exists.
            string level = GameObject.Find("easy") != null ? "easy_frame" : "hard_frame";
            List<string> frames = Enumerable.Range(1, 3).Select(i => level + i).ToList();
            bool flowers = asked.Length == 2 && asked[1] == "flower";
            if (flowers)
            {
                easyCounts.Add(asked[0]);
            }
            // Three prompt shapes: "N_flower" asks for the frame holding N flowers; a three-part
            // name asks for the frame holding one balloon that shows the last part plus _balloon;
            // otherwise the second-last sound is a count and the last a look, so "2" followed by a
            // look asks for the frame with two balloons that all show it.
            string frame = flowers
                ? Assert.Single(frames, f => CountIn(f, "flower", null) == int.Parse(asked[0]))
                : asked.Length == 3
                ? Assert.Single(frames, f => CountIn(f, "balloon", null) == 1 && CountIn(f, "balloon", asked[2] + "_balloon") == 1)
                : Assert.Single(frames, f => CountIn(f, "balloon", null) == int.Parse(voice[^2]) && CountIn(f, "balloon", voice.Last()) == int.Parse(voice[^2]));
            if (!wrong)
            {
                string other = frames.First(f => f != frame);
                Assert.Equal(new[] { "bad" }, Play.Sounds(play.Do("click " + other, "click " + other)));
                wrong = true;
            }
            heard = play.Do("click " + frame, "wait 3.5");
        }
        Assert.Equal("StarsView: answers=36 bad=1", play.Stars());
        // The flower rounds must ask six different counts.
        Assert.Equal(6, easyCounts.Distinct().Count());
    }

    [Fact]
    public void CasperTheShopliftingGhostBasketsFiveItemsAndCountsOneMistake()
    {
        using Play play = new Play("CasperTheShopliftingGhost");
        List<string> heard = play.Do("wait 1.2");
        bool wrong = false;
        while (!play.Host.Done)
        {
            string asked = Play.Sounds(heard).Last(s => s != "bg" && s != "cheer" && s != "oops");
            // Exactly one item must show the asked name.
            string item = Assert.Single(Play.Showing("item", asked));
            if (!wrong)
            {
                string other = Play.Showing("item", null).First(i => i != item);
                Assert.Equal(new[] { "oops" }, Play.Sounds(play.Do("click " + other, "click " + other)));
                // After the wrong pick the casper object must show casper_sad.
                Assert.Contains("shows=casper_sad", Play.Seen("casper"));
                wrong = true;
            }
            heard = play.Do("click " + item, "wait 2.2");
            // A basketed item sits at (0, -5); the check relies on the two-value position text
            // that Seen lines begin with.
            Assert.StartsWith(item + " (0, -5)", Play.Seen(item));
        }
        Assert.Equal("StarsView: answers=20 bad=1", play.Stars());
    }

    [Fact]
    public void FishiesLevelManagerPlaysCardAndLineRoundsAndCountsAWrongCardAndAFailedLine()
    {
        using Play play = new Play("FishiesLevelManager");
        // The number of line rounds is counted down so the test knows when the last one ends.
        int lineRounds = GameObject.Find("FishiesLevelManager").GetComponent<FishiesLevelManager>().levels.Length;
        List<string> heard = play.Do("wait 0.5");
        string animal = null;
        bool wrongCard = false, failedLine = false;
        while (!play.Host.Done)
        {
            // The last animal name heard is kept; when a pass hears none, the earlier one stays.
            animal = Play.Sounds(heard).LastOrDefault(s => FishiesScene.Animals.Contains(s)) ?? animal;
            // An object named cards in the scene marks a card round; the other rounds are line
            // rounds.
            if (GameObject.Find("cards") != null)
            {
                string card = Assert.Single(Play.Showing("card", animal));
                if (!wrongCard)
                {
                    string other = Play.Showing("card", null).First(c => c != card);
                    Assert.Equal(new[] { "cardBad" }, Play.Sounds(play.Do("click " + other, "click " + other)));
                    wrongCard = true;
                }
                heard = play.Do("click " + card, "wait 0.5");
                continue;
            }
            Assert.Contains("shows=" + animal, Play.Seen("animal"));
            // The fish points are read before dragging, so the path runs through every fish in the
            // order the scene lists them.
            string[] fish = Host.Look().Where(l => l.StartsWith("fish")).Select(l => Play.Point(l.Split(' ')[0])).ToArray();
            if (!failedLine)
            {
                // The first line round runs from the animal to rock1, which must give cardBad then
                // roundBad; a wait of 1.2 s then lets the round start again.
                heard = play.Do("drag " + Play.Point("animal") + " " + Play.Point("rock1"), "click play", "wait 4");
                Assert.Equal(new[] { "cardBad", "roundBad" }, Play.Sounds(heard));
                failedLine = true;
                heard = play.Do("wait 1.2");
                continue;
            }
            heard = play.Do("drag " + Play.Point("animal") + " " + string.Join(" ", fish), "click play", "wait 0.5", "click stop");
            // Play, a half-second wait, then stop: the animal must not move during the next
            // second.
            string paused = Play.Seen("animal");
            play.Do("wait 1");
            Assert.Equal(paused, Play.Seen("animal"));
            heard.AddRange(play.Do("click play"));
            // Steps at most 40 times by 0.1 s, 4 s in all, until "level finish good" is heard.
            for (int i = 0; i < 40 && !heard.Contains("level finish good"); i++)
            {
                heard.AddRange(play.Do("wait 0.1"));
            }
            if (--lineRounds == 0)
            {
                // A click in the second after the last round; the game goes on to its end.
                play.Do("click sound");
            }
            heard.AddRange(play.Do("wait 1.2"));
            // The round's first four sounds must be three picks and then roundGood.
            Assert.Equal(new[] { "pick", "pick", "pick", "roundGood" }, Play.Sounds(heard).Take(4));
        }
        // Two bad: the wrong card and the failed line.
        Assert.Equal("StarsView: answers=20 bad=2", play.Stars());
    }

    [Fact]
    public void JepuRuningRunsToTheFinishWithAWrongCardAndAFall()
    {
        using Play play = new Play("JepuRuning");
        // Each ground piece with a scale gives its right edge: the text after the third split on
        // '(' and ',' is its width, so "(3, 0) ... scale=(4, 1)" yields 3 + 4 / 2 = 5.
        List<float> gaps = Host.Look().Where(l => l.StartsWith("ground") && l.Contains("scale=")).Select(l => l.Split(' ')[0])
            .Select(g => Play.X(Play.Seen(g)) + float.Parse(Play.Seen(g).Split('(', ',')[3], System.Globalization.CultureInfo.InvariantCulture) / 2).ToList();
        float egg = Play.X(Play.Seen("Eggs2"));
        List<string> heard = play.Do("wait 0.1");
        bool wrong = false, fell = false, eggJump = false;
        while (!play.Host.Done)
        {
            // Once "restart" is heard the run has fallen, and it stays so.
            fell |= heard.Contains("restart");
            string item = Play.Sounds(heard).LastOrDefault(s => JepuScene.Items.Contains(s));
            if (item != null)
            {
                play.Do("wait 1.1");
                // Cards that have grown (lines without scale=) must all lie within 4 units of
                // jepu, and exactly one shows the spoken item.
                List<string> grown = Host.Look().Where(l => l.StartsWith("card") && !l.Contains("scale=")).ToList();
                Assert.All(grown, l => Assert.InRange(Play.X(l) - Play.X(Play.Seen("jepu")), -4, 4));
                string card = Assert.Single(grown, l => l.EndsWith("shows=" + item)).Split(' ')[0];
                if (!wrong)
                {
                    string other = grown.First(l => !l.EndsWith("shows=" + item)).Split(' ')[0];
                    Assert.Equal(new[] { "bad" }, Play.Sounds(play.Do("click " + other, "click " + other)));
                    wrong = true;
                }
                heard = play.Do("click " + card, "wait 0.1");
                continue;
            }
            float x = Play.X(Play.Seen("jepu")), gap = gaps.First(g => g > x);
            // A single jump is made toward Eggs2 when it lies 2.5 to 3 units ahead.
            bool toEgg = !eggJump && egg - x > 2.5 && egg - x < 3;
            eggJump |= toEgg;
            // && binds tighter than ||, so apart from the egg jump the run jumps when the next
            // edge is 1 to 1.6 ahead, but at the first gap only after a fall; the first gap is
            // thus missed on purpose. With x 3.8 and an edge at 5, the distance is 1.2, inside the
            // range.
            bool jump = toEgg || gap - x > 1 && gap - x < 1.6 && (fell || gap != gaps[0]);
            heard = play.Do(jump ? "key space" : "wait 0.1");
        }
        Assert.True(fell && eggJump);
        Assert.Null(GameObject.Find("sunike1"));
        // Two bad: the wrong card and the fall.
        Assert.Equal("StarsView: answers=17 bad=2", play.Stars());
    }

    [Fact]
    public void MagicLampPlaysBothRoundsAndCountsOneWrongCheck()
    {
        using Play play = new Play("MagicLamp");
        // allColors is indexed by the position of a colour name in MagicLampScene.Colours, so the
        // two lists must stay in the same order.
        Color[] colours = GameObject.Find("MagicLamp").GetComponent<MagicLamp>().allColors;
        List<string> heard = play.Do("wait 3.5");
        bool wrong = false;
        while (!play.Host.Done)
        {
            bool two = GameObject.Find("level2") != null;
            List<string> voice = Play.Sounds(heard).Where(s => s != "good" && s != "bad" && s != "click").ToList();
            // The count comes before the thing, or in level 2 before the colour and the thing, so
            // it is the second-last or the third-last voice sound.
            int count = int.Parse(voice[^(two ? 3 : 2)]);
            List<string> fitting = Enumerable.Range(1, 10).Select(i => (two ? "toy" : "thing") + i).Where(name =>
            {
                GameObject look = GameObject.Find(name).GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChild;
                // An object fits when its shown child's name starts with the spoken thing and, in
                // level 2, its colour effect equals the spoken colour.
                return look.name.StartsWith(voice[^1]) && (!two || look.GetComponent<_2dxFX_Color>()._Color == colours[System.Array.IndexOf(MagicLampScene.Colours, voice[^2])]);
            }).ToList();
            if (!wrong)
            {
                // One fitting object alone is checked, giving bad and a sad monkey; it is clicked
                // again before the full answer below, which clicks it once more.
                play.Do("click " + fitting[0]);
                Assert.Equal(new[] { "bad" }, Play.Sounds(play.Do("click check", "click check")));
                Assert.Contains("shows=monkey_sad", Play.Seen("monkey"));
                play.Do("click " + fitting[0]);
                wrong = true;
            }
            // Clicks the first count fitting objects, then check, then waits 6 s for the next
            // prompt.
            heard = play.Do(fitting.Take(count).Select(f => "click " + f).Append("click check").Append("wait 6").ToArray());
        }
        // Nine answers over both rounds and one wrong check.
        Assert.Equal("StarsView: answers=9 bad=1", play.Stars());
    }
}
