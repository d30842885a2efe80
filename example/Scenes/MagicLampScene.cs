using System.Linq;
using UnityEngine;

/// <summary>
/// MagicLamp's scene: two levels of ten objects (level one: nine looks, 0-2 single things and 3-8 a
/// group; level two: three looks carrying a _2dxFX_Color), the check and replay buttons, the smoke,
/// the bag, the monkey's head and the circle, click and stars prefabs.
/// </summary>
public static class MagicLampScene
{
    public static readonly string[] Colours = { "natural", "brown", "red", "purple", "yellow", "blue", "green" };
    static readonly string[] Things = { "apple", "pear", "plum", "flower" };
    static readonly string[] Toys = { "ball", "car", "cup" };

    public static void Build(Scene scene)
    {
        MagicLamp game = scene.Add<MagicLamp>("MagicLamp", 0, 6);
        game.bg = Scene.Clip("bg");
        game.goodFX = Scene.Clip("good");
        game.badFX = Scene.Clip("bad");
        game.clickFX = Scene.Clip("click");
        game.nrS = Scene.Clips(Enumerable.Range(2, 9).Select(n => n.ToString()));
        game.colorS = Scene.Clips(Colours);
        game.lvl1S = Scene.Clips(Things);
        game.lvl2S = Scene.Clips(Toys);
        game.soundReplayBtn = scene.Button("replay", 8, 5);
        game.checkBtn = scene.Button("check", 8, 3);
        game.smoke = scene.Add("smoke", 0, 3);
        game.bagPos = scene.Add("bag", 8, -4);
        game.monkeyHead = scene.Sequence("monkey", -8, 3, new[] { "monkey_normal", "monkey_happy", "monkey_sad" }).gameObject;
        game.circle = scene.Prefab("circle");
        game.clickEffect = scene.Effect("clickEffect");
        game.starsEffect = scene.Effect("starsEffect");
        string[] looks = Things.Take(3).Concat(Enumerable.Range(1, 6).Select(i => "flower" + i)).ToArray();
        game.levels[0] = scene.Add("level1", 0, 0);
        game.levels[1] = scene.Add("level2", 0, 0);
        for (int i = 0; i < 10; i++)
        {
            game.lvl1Objects[i] = scene.Sequence("thing" + (i + 1), i * 2 - 9, 0, looks, game.levels[0]).gameObject;
            game.lvl2Objects[i] = scene.Sequence("toy" + (i + 1), i * 2 - 9, 0, Toys, game.levels[1]).gameObject;
            foreach (GameObject toy in game.lvl2Objects[i].GetComponent<EduUtils.Visual.ObjectSequence>().children)
            {
                toy.AddComponent<_2dxFX_Color>();
            }
        }
    }
}
