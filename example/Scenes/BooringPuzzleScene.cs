/*
 * Fills BooringPuzzleLevelManager with one easy and one hard level. Each is an inactive holder
 * with a BooringPuzzleLevel, three large clickable frames of flower and balloon sequences, a
 * puzzle frame of six pieces, a replay button and the clips for its difficulty. The shared good
 * effect is a scene particle system that does not play on its own and reports through
 * ParticleSystemEvent when it stops.
 */
using System.Linq;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;

/// <summary>
/// BooringPuzzleLevelManager's scene: an easy and a hard level of three frames (ten flowers and ten
/// balloons each), six puzzle pieces, a puzzle frame and a replay button; the good effect.
/// </summary>
public static class BooringPuzzleScene
{
    public static readonly string[] Colours = { "white", "red", "blue", "green", "yellow", "orange", "purple" };

    public static void Build(Scene scene)
    {
        BooringPuzzleLevelManager manager = scene.Add<BooringPuzzleLevelManager>("SCRIPT", 0, 5);
        manager.bg = Scene.Clip("bg");
        ParticleSystem effect = scene.Add<ParticleSystem>("goodEffect", 0, 4);
        effect.playOnAwake = false;
        manager.goodEffect = effect.gameObject.AddComponent<ParticleSystemEvent>();
        manager.easyLevels = new[] { Level(scene, "easy", 0) };
        manager.hardLevels = new[] { Level(scene, "hard", 1) };
    }

    static BooringPuzzleLevel Level(Scene scene, string name, int difficulty)
    {
        GameObject holder = scene.Add(name, 0, 0);
        // Because the holder itself is inactive, the level stays off when the host activates the
        // root.
        holder.SetActive(false);
        BooringPuzzleLevel level = holder.AddComponent<BooringPuzzleLevel>();
        level.difficulty = difficulty;
        level.donePuzzleFX = Scene.Clip("puzzleDone");
        level.badFX = Scene.Clip("bad");
        level.replayBtn = scene.Button(name + "_replay", 8, 5, holder);
        level.puzzleFrame = scene.Add(name + "_puzzle", 0, 4, holder);
        level.puzzlePieces = Enumerable.Range(1, 6).Select(i => scene.Add(name + "_piece" + i, i - 3, 4, level.puzzleFrame)).ToArray();
        level.frames = Enumerable.Range(0, 3).Select(f =>
        {
            float x = f * 5 - 5;
            GameObject g = scene.Button(name + "_frame" + (f + 1), x, 0, holder);
            // Scaled fourfold; Look reports this as scale=(4, 4, 1).
            g.transform.localScale = new Vector3(4, 4, 1);
            PuzzleFrame frame = g.AddComponent<PuzzleFrame>();
            frame.backgroundSprites = new[] { scene.Add(g.name + "_bg", x, 0, g), scene.Add(g.name + "_lit", x, 0, g) };
            frame.backgroundSprites[1].SetActive(false);
            // Ten per frame on a 5 x 2 grid: i % 5 gives x offsets from -1.4 to 1.4 in steps of
            // 0.7, and i / 5 gives rows at 0 and 0.7. Balloons use the same grid 1.4 lower. All
            // flowers share the name flower.
            frame.flowers = Enumerable.Range(0, 10).Select(i => scene.Sequence("flower", x + i % 5 * 0.7f - 1.4f, i / 5 * 0.7f, new[] { "daisy", "rose", "tulip" }, g)).ToArray();
            frame.baloons = Enumerable.Range(0, 10).Select(i => scene.Sequence("balloon", x + i % 5 * 0.7f - 1.4f, i / 5 * 0.7f - 1.4f, Colours.Select(c => c + "_balloon"), g)).ToArray();
            return frame;
        }).ToArray();
        // Easy gets ten clips, 1_flower to 10_flower. Hard gets two clips for each colour except
        // white, such as 1_balloon_red and red_balloon, then 2 to 10, making 21 in all.
        level.allS = Scene.Clips(difficulty == 0
            ? Enumerable.Range(1, 10).Select(n => n + "_flower")
            : Colours.Skip(1).SelectMany(c => new[] { "1_balloon_" + c, c + "_balloon" }).Concat(Enumerable.Range(2, 9).Select(n => n.ToString())));
        return level;
    }
}
