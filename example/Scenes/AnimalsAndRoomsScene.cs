/*
 * Fills AnimalsAndRooms with three levels whose arrays line up by index. In each level, four
 * buttons and four frames share the same four places. The shown objects, the voice clips and each
 * button's looks are all built from one list in one order. The screen fade starts as transparent
 * black, the two effects are prefabs, and only the third level gets four clickable rooms.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// AnimalsAndRooms' scene: three levels of four buttons with their frames, the things shown on a
/// right answer, four rooms, the screen fade and the effects.
/// </summary>
public static class AnimalsAndRoomsScene
{
    public static readonly string[] Animals = { "cat", "dog", "cow", "horse", "pig", "sheep", "duck", "hen", "goat", "rabbit", "mouse" };
    /// <summary>
    /// Each animal gives a big_ and a small_ name, so the second level has twelve looks: big_dog,
    /// small_dog, big_cat and so on.
    /// </summary>
    public static readonly string[] Pairs = new[] { "dog", "cat", "fish", "bird", "bear", "frog" }.SelectMany(a => new[] { "big_" + a, "small_" + a }).ToArray();
    public static readonly string[] Things = { "bed", "sofa", "pot", "pillow", "tv", "plate", "bathtub", "armchair" };
    public static readonly string[] Rooms = { "bathroom", "kitchen", "bedroom", "livingroom" };

    public static void Build(Scene scene)
    {
        AnimalsAndRooms game = scene.Add<AnimalsAndRooms>("AnimalsAndRooms", 0, 5);
        game.bg = Scene.Clip("bg");
        game.goodFX = Scene.Clip("good");
        game.badFX = Scene.Clip("bad");
        game.soundReplayBtn = scene.Button("replay", 8, 5);
        game.screenFade = scene.Add<SpriteRenderer>("fade", 0, 0);
        // Alpha 0 leaves the fade invisible until something changes its colour.
        game.screenFade.color = new Color(0, 0, 0, 0);
        game.clickEffect = scene.Effect("clickEffect");
        game.animalEffect = scene.Effect("animalEffect");
        string[][] looks = { Animals, Pairs, Things };
        for (int level = 0; level < 3; level++)
        {
            GameObject holder = game.levels[level] = scene.Add("level" + (level + 1), 0, 0);
            string prefix = "lvl" + (level + 1);
            // x = i * 2 - 3 puts the four buttons at -3, -1, 1 and 3; each button carries every
            // look of its level as children.
            GameObject[] buttons = Enumerable.Range(0, 4).Select(i => scene.Sequence(prefix + "_button" + (i + 1), i * 2 - 3, -3, looks[level], holder).gameObject).ToArray();
            GameObject[] frames = Enumerable.Range(0, 4).Select(i => scene.Add(prefix + "_frame" + (i + 1), i * 2 - 3, -3, holder)).ToArray();
            // There is one object per look at x = i - 5, so the first level's eleven run from -5
            // to 5.
            GameObject[] shown = looks[level].Select((name, i) => scene.Add("shown_" + name, i - 5, 1, holder)).ToArray();
            AudioClip[] voice = Scene.Clips(looks[level]);
            if (level == 0)
            {
                (game.lvl1Btns, game.lvl1Cadru, game.lvl1Obj, game.lvl1S) = (buttons, frames, shown, voice);
            }
            else if (level == 1)
            {
                (game.lvl2Btns, game.lvl2Cadru, game.lvl2Obj, game.lvl2S) = (buttons, frames, shown, voice);
            }
            else
            {
                (game.lvl3Btns, game.lvl3Cadru, game.lvl3Obj, game.lvl3S) = (buttons, frames, shown, voice);
                game.lvl3Rooms = Rooms.Select((name, i) => scene.Button("room_" + name, i * 4 - 6, 3, holder)).ToArray();
            }
        }
    }
}
