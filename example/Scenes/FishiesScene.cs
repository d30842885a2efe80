/*
 * Fills FishiesLevelManager with four rounds in types order (card, line, card, line) and two line
 * prefabs in levels. The card round is an inactive holder with a BooringLevel and four cards, each
 * able to show any of the four animals. The stop button starts hidden, while play, restart and
 * sound are shown.
 */
using System.Linq;
using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// FishiesLevelManager's scene: card rounds and line rounds in turn; one LineDragger prefab per line
/// round (the animal, fish to take, rocks to miss); play, stop, restart and sound buttons.
/// </summary>
public static class FishiesScene
{
    public static readonly string[] Animals = { "duck", "frog", "turtle", "seal" };

    public static void Build(Scene scene)
    {
        FishiesLevelManager game = scene.Add<FishiesLevelManager>("FishiesLevelManager", 0, 6);
        game.types = new[] { FishiesLevelManager.LevelType.BOORING, FishiesLevelManager.LevelType.FUN, FishiesLevelManager.LevelType.BOORING, FishiesLevelManager.LevelType.FUN };
        game.animalsSound = Scene.Clips(Animals);
        game.bg = Scene.Clip("bg");
        game.pickFXLevel = Scene.Clip("pick");
        game.goodFXLevel = Scene.Clip("cardGood");
        game.badFXLevel = Scene.Clip("cardBad");
        game.goodFX = Scene.Clip("roundGood");
        game.badFX = Scene.Clip("roundBad");
        game.playButton = scene.Button("play", -2, 5);
        game.stopButton = scene.Button("stop", 0, 5);
        game.stopButton.SetActive(false);
        game.restartButton = scene.Button("restart", 2, 5);
        game.soundButton = scene.Button("sound", 4, 5);
        GameObject cards = scene.Add("cards", 0, 0);
        cards.SetActive(false);
        game.booringLevel = cards.AddComponent<BooringLevel>();
        // Cards stand three apart at x = -4.5, -1.5, 1.5 and 4.5.
        game.booringLevel.cards = Enumerable.Range(1, 4).Select(i => scene.Sequence("card" + i, i * 3 - 7.5f, 0, Animals, cards)).ToArray();
        // The first line prefab puts its fish row at y 0 with rocks above at 3; the second puts
        // fish at 2 with rocks below at -3.
        game.levels = new[] { Round(scene, "line1", 0, 3), Round(scene, "line2", 2, -3) };
    }

    static LineDragger Round(Scene scene, string name, float fishY, float rockY)
    {
        // Built under the inactive prefab holder, so the round's objects are not live in the
        // scene.
        GameObject holder = scene.Prefab(name);
        holder.AddComponent<LineRenderer>();
        LineDragger round = holder.AddComponent<LineDragger>();
        round.speed = 4;
        round.animal = scene.Sequence("animal", -6, fishY, Animals, holder);
        // Three fish stand at x = -3, 0 and 3 on the animal's row.
        round.goodItems = Enumerable.Range(1, 3).Select(i => scene.Button("fish" + i, i * 3 - 6, fishY, holder)).ToArray();
        round.badItems = new[] { scene.Button("rock1", 0, rockY, holder), scene.Button("rock2", 4, rockY, holder) };
        return round;
    }
}
