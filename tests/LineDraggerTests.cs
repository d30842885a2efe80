/*
 * Builds a new world for each test with a LineDragger whose animal is an object sequence and whose
 * good and bad items are boxes, and records its HitGood and LevelDone events in the order they
 * come. Each test drags a path with the mouse, starts the round with Play and then steps frames.
 * The order of the recorded events is what most tests assert.
 */
using System.Collections.Generic;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

/// <summary>
/// A line round: the animal at (0, 0), fish at (2, 0) and (4, 0), a rock at (2, 3).
/// </summary>
public class LineDraggerTests
{
    readonly LineDragger round;
    readonly List<string> happened = new List<string>();

    public LineDraggerTests()
    {
        World.New();
        round = new GameObject("round").AddComponent<LineDragger>();
        round.gameObject.AddComponent<LineRenderer>();
        round.animal = World.Sequence("animal", 0, 0);
        round.goodItems = new[] { World.Box("fish1", 2, 0), World.Box("fish2", 4, 0) };
        round.badItems = new[] { World.Box("rock", 2, 3) };
        round.speed = 3;
        round.HitGood += good => happened.Add(good ? "fish" : "rock");
        round.LevelDone += good => happened.Add(good ? "done good" : "done bad");
    }

    /// <summary>
    /// Presses the mouse at every point in turn, then releases it at the last one.
    /// </summary>
    void Drag(params (float x, float y)[] points)
    {
        foreach ((float x, float y) in points)
        {
            World.Mouse(x, y, true);
        }
        World.Mouse(points[^1].x, points[^1].y, false);
    }

    [Fact]
    public void TakingEveryFishEndsGood()
    {
        Drag((0, 0), (3, 0), (5, 0));
        // Three drag points give three line positions.
        Assert.Equal(3, round.GetComponent<LineRenderer>().positionCount);
        round.Play();
        World.Frames(90);
        Assert.Equal(new[] { "fish", "fish", "done good" }, happened);
        Assert.False(round.goodItems[0].activeSelf);
    }

    [Fact]
    public void AFishLeftAtThePathsEndEndsBad()
    {
        // The path ends at (2, -2) and passes neither fish, so only the bad end comes.
        Drag((0, 0), (2, -2));
        round.Play();
        World.Frames(60);
        Assert.Equal(new[] { "done bad" }, happened);
    }

    [Fact]
    public void ARockEndsTheRoundAndNothingMovesAfter()
    {
        Drag((0, 0), (0, 3), (6, 3));
        round.Play();
        World.Frames(120);
        Assert.Equal(new[] { "rock", "done bad" }, happened);
        // The path meets the rock at x 2, so the animal halts before it.
        Assert.True(round.animal.transform.position.x < 2);
    }

    [Fact]
    public void PauseHaltsTheAnimalAndPlayGoesOn()
    {
        Drag((0, -5), (6, -5));
        // A drag that starts away from the animal draws no line.
        Assert.Equal(0, round.GetComponent<LineRenderer>().positionCount);
        Drag((0, 0), (0, -6));
        round.Play();
        World.Frames(15);
        round.Pause();
        float y = round.animal.transform.position.y;
        World.Frames(15);
        Assert.Equal(y, round.animal.transform.position.y);
        round.Play();
        World.Frames(60);
        Assert.Equal(-6, round.animal.transform.position.y);
    }
}
