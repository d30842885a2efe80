/*
 * Fills CasperTheShopliftingGhost with seven item sequences, the text sequence and Casper's three
 * moods. It wires one item clip per good in Goods order, so a look's index matches its clip.
 */
using System.Linq;
using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// CasperTheShopliftingGhost's scene: seven items of twelve looks, the item names (text), Casper and
/// his basket's place.
/// </summary>
public static class CasperScene
{
    public static readonly string[] Goods = { "apple", "banana", "bread", "cheese", "milk", "egg", "fish", "carrot", "tomato", "cake", "juice", "candy" };

    public static void Build(Scene scene)
    {
        CasperTheShopliftingGhost game = scene.Add<CasperTheShopliftingGhost>("CasperTheShopliftingGhost", 0, 5);
        game.bg = Scene.Clip("bg");
        game.itemsS = Scene.Clips(Goods);
        game.goodS = new[] { Scene.Clip("cheer") };
        game.badS = new[] { Scene.Clip("oops") };
        game.replaySoundBtn = scene.Button("replay", 8, 5);
        // The basket's place is a fixed point below the row of items.
        game.targetPosition = new Vector3(0, -5, 0);
        game.text = scene.Sequence("text", 0, 4, Goods);
        game.casper = scene.Sequence("casper", -8, -4, new[] { "casper_normal", "casper_happy", "casper_sad" });
        // goodEffectPrefab holds the effect prefab's ParticleSystemCleaner component rather than
        // its object.
        game.goodEffectPrefab = scene.Effect("goodEffect").GetComponent<ParticleSystemCleaner>();
        game.items = Enumerable.Range(1, 7).Select(i =>
        {
            // Seven items stand at x = -6, -4, ..., 6; each holds all twelve goods as looks, and
            // each look has a SpriteRenderer.
            ObjectSequence item = scene.Sequence("item" + i, i * 2 - 8, 0, Goods);
            foreach (GameObject look in item.children)
            {
                look.AddComponent<SpriteRenderer>();
            }
            return item;
        }).ToArray();
    }
}
