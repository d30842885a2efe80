/*
 * Plays a game scene from typed commands. The constructor resets the engine, runs the named
 * builder from Games and activates the built root. Run then turns each command into mouse or key
 * input followed by engine steps of FrameTime. Every step goes through Frame, which ends the run
 * once the StarsView scene is loaded by setting Done; after that, steps do nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using EduUtils.Interface.Navigation;
using EduUtils.Visual;

/// <summary>
/// Does what Unity does for a scene: builds it (Scenes/), runs its frames of 1/30 s and feeds it the
/// mouse and keyboard from typed commands: click, hover, drag, key space, wait and look.
/// </summary>
public class Host
{
    /// <summary>
    /// One engine step; wait turns seconds into a count of these, so 1.5 s becomes 45 steps.
    /// </summary>
    public const float FrameTime = 1f / 30;

    /// <summary>
    /// Maps each game's command-line name to the builder that fills a fresh Scene with that game's
    /// objects.
    /// </summary>
    public static readonly Dictionary<string, Action<Scene>> Games = new Dictionary<string, Action<Scene>>
    {
        ["DwarfGame"] = DwarfScene.Build,
        ["AnimalsAndRooms"] = AnimalsAndRoomsScene.Build,
        ["BooringPuzzleLevelManager"] = BooringPuzzleScene.Build,
        ["CasperTheShopliftingGhost"] = CasperScene.Build,
        ["FishiesLevelManager"] = FishiesScene.Build,
        ["JepuRuning"] = JepuScene.Build,
        ["MagicLamp"] = MagicLampScene.Build,
    };

    public bool Done { get; private set; }

    public Host(string game)
    {
        Engine.Reset();
        Scene scene = new Scene();
        Games[game](scene);
        scene.root.SetActive(true);
    }

    public void Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            // The guard matches only when the named object was found; otherwise the bare click
            // case below takes the command after MouseTo has printed why. Pressing and releasing
            // on separate steps gives the mouse processor a down frame and then an up frame.
            case "click" when MouseTo(words[1]):
                Input.SetMouseButton(0, true);
                Frame();
                Input.SetMouseButton(0, false);
                Frame();
                break;
            case "hover" when MouseTo(words[1]):
                Frame();
                break;
            case "drag":
                // Each x,y point is one step with the button held, so "drag 0,0 2,0 4,0" holds
                // over three steps and releases on a fourth step at the last point.
                foreach (string point in words.Skip(1))
                {
                    float[] xy = point.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    Input.mousePosition = new Vector3(xy[0], xy[1], 0);
                    Input.SetMouseButton(0, true);
                    Frame();
                }
                Input.SetMouseButton(0, false);
                Frame();
                break;
            case "key":
                Input.PressKey(KeyCode.Space);
                Frame();
                break;
            case "wait":
                // The seconds are rounded to whole steps, and the loop stops early once Done is
                // set; "wait 2" asks for 60 steps.
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); i > 0 && !Done; i--)
                {
                    Frame();
                }
                break;
            case "look":
                Look().ForEach(Console.WriteLine);
                break;
            case null:
            case "click":
            case "hover":
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static bool MouseTo(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("no active object named " + name);
            return false;
        }
        // The object's world position is written straight in as the mouse position.
        Input.mousePosition = target.transform.position;
        return true;
    }

    void Frame()
    {
        if (Done)
        {
            return;
        }
        Engine.Step(FrameTime);
        // Reaching StarsView is the game's end: the answer counts are printed once, and Done stops
        // all later steps.
        if (SceneManager.loaded == "StarsView")
        {
            Console.WriteLine("StarsView: answers=" + StarCounter.answers + " bad=" + StarCounter.badAnswers);
            Done = true;
        }
    }

    public static List<string> Look()
    {
        List<string> lines = new List<string>();
        foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            string line = g.name + " " + g.transform.position;
            ObjectSequence sequence = g.GetComponent<ObjectSequence>();
            if (sequence != null)
            {
                line += " shows=" + sequence.CurrentChild.name;
            }
            _2dxFX_ColorRGB rgb = g.GetComponent<_2dxFX_ColorRGB>();
            if (rgb != null)
            {
                line += " tint=" + new Color(rgb._ColorR, rgb._ColorG, rgb._ColorB);
            }
            _2dxFX_Color tint = g.GetComponent<_2dxFX_Color>();
            if (tint != null)
            {
                line += " tint=" + tint._Color;
            }
            Vector3 scale = g.transform.localScale;
            // Only x and y are checked, so a frame scaled (4, 4, 1) shows scale= but a change to z
            // alone does not.
            if (scale.x != 1 || scale.y != 1)
            {
                line += " scale=" + scale;
            }
            lines.Add(line);
        }
        return lines;
    }
}
