/*
 * Fills DwarfGame with eight named colours and seven clickable dwarfs. Each dwarf has eyes, a
 * still particle effect that reports when it stops, and shirt, pants and shoes whose colour
 * effects Look reports as tint=.
 */
using System.Linq;
using UnityEngine;
using EduUtils.Events;

/// <summary>
/// DwarfGame's scene: seven dwarfs with shirt, pants, shoes, eyes and a good effect; eight colours.
/// </summary>
public static class DwarfScene
{
    public static void Build(Scene scene)
    {
        DwarfGame game = scene.Add<DwarfGame>("DwarfGame", 0, 5);
        game.predefColors = new[]
        {
            new DwarfGame.DwarfColor(1, 0, 0, "red"), new DwarfGame.DwarfColor(0, 1, 0, "green"),
            new DwarfGame.DwarfColor(0, 0, 1, "blue"), new DwarfGame.DwarfColor(1, 1, 0, "yellow"),
            new DwarfGame.DwarfColor(1, 0.5f, 0, "orange"), new DwarfGame.DwarfColor(0.5f, 0, 1, "purple"),
            new DwarfGame.DwarfColor(1, 0.5f, 0.5f, "pink"), new DwarfGame.DwarfColor(0.5f, 0.25f, 0, "brown"),
        };
        // Three clips per colour in predefColors order (red_SHIRT, red_PANTS, red_SHOES and so
        // on), 24 in all, then "and" as the 25th.
        game.allS = Scene.Clips(game.predefColors.SelectMany(c => new[] { c.name + "_SHIRT", c.name + "_PANTS", c.name + "_SHOES" }).Append("and"));
        game.bg = Scene.Clip("bg");
        game.goodFX = Scene.Clip("good");
        game.badFX = Scene.Clip("bad");
        game.replayBtn = scene.Button("replay", 8, 5);
        game.dwarfs = Enumerable.Range(1, 7).Select(i =>
        {
            // Dwarfs stand two apart from x = -6 to 6, with their parts stacked from shoes at -1
            // up to eyes at 2.
            float x = i * 2 - 8;
            Dwarf dwarf = scene.Button("dwarf" + i, x, 0).AddComponent<Dwarf>();
            dwarf.shirt = scene.Add<_2dxFX_ColorRGB>(dwarf.name + "_shirt", x, 1, dwarf.gameObject);
            dwarf.pants = scene.Add<_2dxFX_ColorRGB>(dwarf.name + "_pants", x, 0, dwarf.gameObject);
            dwarf.shoes = scene.Add<_2dxFX_ColorRGB>(dwarf.name + "_shoes", x, -1, dwarf.gameObject);
            dwarf.eyes = scene.Add(dwarf.name + "_eyes", x, 2, dwarf.gameObject);
            ParticleSystem effect = scene.Add<ParticleSystem>(dwarf.name + "_effect", x, 0, dwarf.gameObject);
            // The effect waits for the game to play it; ParticleSystemEvent then reports when it
            // stops.
            effect.playOnAwake = false;
            dwarf.goodEffect = effect.gameObject.AddComponent<ParticleSystemEvent>();
            return dwarf;
        }).ToArray();
    }
}
