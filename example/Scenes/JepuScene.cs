using System.Linq;
using UnityEngine;
using EduSoft.Game;

/// <summary>
/// JepuRuning's scene: the runner jepu, ground with gaps to jump, six eggs with three answer cards
/// each, a hedgehog, five flags, the progress bar; the finish lies past x = 264.4. Each egg's box
/// reaches higher than the runner's jump, so that no egg is passed: the game picks an egg's cards
/// by the count of eggs answered.
/// </summary>
public static class JepuScene
{
    public static readonly string[] Items = { "ball", "kite", "doll", "drum", "car", "boat", "train", "plane", "bike", "robot", "teddy", "yoyo", "top", "blocks" };
    static readonly float[] GapStarts = { 30, 70, 120, 170, 230 };
    static readonly float[] EggsX = { 20, 60, 95, 140, 200, 215 };

    public static void Build(Scene scene)
    {
        JepuRuning game = scene.Add<JepuRuning>("JepuRuning", 0, 5);
        game.bar = scene.Add<ScalingBar>("bar", 0, 6);
        game.jumpForce = 400;
        game.bg = Scene.Clip("bg");
        game.jumpFX = Scene.Clip("jump");
        game.fallFX = Scene.Clip("fall");
        game.hitFX = Scene.Clip("hit");
        game.goodS = new[] { Scene.Clip("good") };
        game.badS = new[] { Scene.Clip("bad") };
        game.itemS = Scene.Clips(Items);
        game.poofEffect = scene.Effect("poofEffect");
        game.goodEffect = scene.Effect("goodEffect");
        game.soundReplay = scene.Button("replay", 8, 5);
        GameObject jepu = scene.Add("jepu", 1, -3.2f);
        game.jepu = jepu.AddComponent<Animator>();
        jepu.AddComponent<Rigidbody2D>();
        jepu.AddComponent<PolygonCollider2D>();
        jepu.AddComponent<JumpDetect>().reference = game;
        game.groundHolder = scene.Add("ground", 0, 0);
        float[] starts = GapStarts.Select(g => g + 2).Prepend(-5f).ToArray(), ends = GapStarts.Append(280f).ToArray();
        for (int i = 0; i < starts.Length; i++)
        {
            scene.Button("ground" + (i + 1), (starts[i] + ends[i]) / 2, -4.2f, game.groundHolder).transform.localScale = new Vector3(ends[i] - starts[i], 1, 1);
        }
        game.flags = new[] { 0f, 45, 100, 150, 210 }.Select((x, i) => scene.Add("flag" + (i + 1), x, -2.5f)).ToArray();
        GameObject[][] cards = new GameObject[6][];
        for (int i = 0; i < 6; i++)
        {
            game.eggs[i] = Trigger(scene.Sequence("Eggs" + (i + 1), EggsX[i], -3.2f, Enumerable.Range(1, 8).Select(n => "egg_look" + n)).gameObject, game);
            game.eggs[i].transform.localScale = new Vector3(1, 8, 1);
            cards[i] = Enumerable.Range(-1, 3).Select(c => scene.Sequence("card" + (i + 1) + "_" + (c + 2), EggsX[i] + c * 2, 3, Items).gameObject).ToArray();
        }
        (game.ansGr0, game.ansGr1, game.ansGr2, game.ansGr3, game.ansGr4, game.ansGr5) = (cards[0], cards[1], cards[2], cards[3], cards[4], cards[5]);
        Trigger(scene.Button("sunike1", 250, -3.2f), game);
    }

    static GameObject Trigger(GameObject g, JepuRuning game)
    {
        g.GetComponent<BoxCollider2D>().isTrigger = true;
        g.AddComponent<JepuCollAndAnim>().mainReference = game;
        return g;
    }
}
