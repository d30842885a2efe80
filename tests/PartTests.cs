/*
 * Starts a new world in each test and calls SoundManager.reset before getInstance, so no clips
 * remain from earlier tests. The tests check playlist order and stopping, when SoundComplete
 * fires, how mouse events reach objects, how ObjectSequence shows its children and how
 * ParticleSystemEvent reports a stopped system. Time passes only through World.Frames, and mouse
 * input comes only through World.Mouse.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the sound, mouse event, ObjectSequence and ParticleSystemEvent parts.
/// </summary>
public class PartTests
{
    [Fact]
    public void PlaylistPlaysItsClipsOneAfterAnotherAndStops()
    {
        World.New();
        using Play heard = new Play(null);
        SoundManager.reset();
        SoundManager manager = SoundManager.getInstance();
        List<SoundClip> clips = new[] { "one", "two", "three" }.Select(n => manager.addSound(Scene.Clip(n), SoundLayers.VOICE)).ToList();
        SoundPlaylist list = manager.createPlaylist(clips);
        Assert.Equal(3, list.totalLength);
        list.Play();
        // Each Do with no commands is expected to give only what was heard since the previous one:
        // "one" after 25 frames, "two" after 10 more.
        World.Frames(25);
        Assert.Equal(new[] { "one" }, Play.Sounds(heard.Do()));
        World.Frames(10);
        Assert.Equal(new[] { "two" }, Play.Sounds(heard.Do()));
        list.Stop();
        World.Frames(60);
        // After Stop, the third clip is never heard.
        Assert.Empty(Play.Sounds(heard.Do()));
        // The voice layer finds the same clip object that addSound returned.
        Assert.Same(clips[1], manager.getLayerByName(SoundLayers.VOICE).getSoundByName("two"));
    }

    [Fact]
    public void SoundCompleteComesOnceAndOnlyWhenTheSoundEndsByItself()
    {
        World.New();
        SoundManager.reset();
        SoundManager manager = SoundManager.getInstance();
        SoundClip clip = manager.addSound(Scene.Clip("voice"), SoundLayers.VOICE);
        List<AudibleSound> completed = new List<AudibleSound>();
        // Three plays of one clip: one runs to its end, one is stopped and one loops, and only the
        // first may report completion.
        AudibleSound ending = manager.Play(clip), stopped = manager.Play(clip), looping = manager.Play(clip);
        looping.loop = true;
        foreach (AudibleSound s in new[] { ending, stopped, looping })
        {
            s.SoundComplete += completed.Add;
        }
        stopped.Stop();
        World.Frames(90);
        Assert.Equal(new[] { ending }, completed);
        Assert.True(looping.isPlaying);
    }

    /// <summary>
    /// Adds a MouseEventSystem to each target and records the target's name and event type in
    /// arrival order.
    /// </summary>
    static List<(string, MouseEventType)> Listen(params GameObject[] targets)
    {
        List<(string, MouseEventType)> events = new List<(string, MouseEventType)>();
        foreach (GameObject g in targets)
        {
            g.AddComponent<MouseEventSystem>().MouseEvent += (target, type) => events.Add((target.name, type));
        }
        return events;
    }

    [Fact]
    public void MouseEventsGoToTheEnabledObjectUnderTheMouse()
    {
        World.New();
        GameObject left = World.Box("left", -2, 0), right = World.Box("right", 2, 0);
        List<(string, MouseEventType)> events = Listen(left, right);
        World.Mouse(2, 0, true);
        World.Mouse(2, 0, false);
        Assert.Equal(new[] { ("right", MouseEventType.MouseDown), ("right", MouseEventType.MouseUp), ("right", MouseEventType.Click) }, events);
        events.Clear();
        // Once its MouseEventSystem is disabled, the box under the mouse gets no events.
        right.GetComponent<MouseEventSystem>().enabled = false;
        World.Mouse(2, 0, true);
        World.Mouse(2, 0, false);
        Assert.Empty(events);
        ObjectSequence sequence = World.Sequence("sequence", 0, 3);
        ObjectSequence clicked = null;
        // SequenceMouseEvent reports the ObjectSequence itself, already on the press.
        sequence.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += (target, type) => clicked = target;
        World.Mouse(0, 3, true);
        Assert.Same(sequence, clicked);
    }

    [Fact]
    public void EnterAndExitComeOnlyWhenMouseMovesAreCaptured()
    {
        World.New();
        List<(string, MouseEventType)> events = Listen(World.Box("a", -2, 0), World.Box("b", 2, 0));
        World.Mouse(-2, 0, false);
        World.Mouse(2, 0, false);
        Assert.Empty(events);
        // Only after this switch do mouse moves give enter and exit events; moving to (9, 9)
        // leaves b, which gives its exit.
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        World.Mouse(-2, 0, false);
        World.Mouse(2, 0, false);
        World.Mouse(9, 9, false);
        Assert.Equal(new[] { ("a", MouseEventType.ENTER), ("a", MouseEventType.EXIT), ("b", MouseEventType.ENTER), ("b", MouseEventType.EXIT) }, events);
    }

    [Fact]
    public void ObjectSequenceShowsOnlyItsCurrentChild()
    {
        World.New();
        GameObject holder = new GameObject("holder");
        // The holder is inactive while its children are set, so activation finds them all and
        // leaves only the first one shown.
        holder.SetActive(false);
        ObjectSequence sequence = holder.AddComponent<ObjectSequence>();
        sequence.children = Enumerable.Range(0, 3).Select(i => new GameObject("look" + i)).ToArray();
        holder.SetActive(true);
        Assert.Equal(new[] { true, false, false }, sequence.children.Select(c => c.activeSelf));
        sequence.setCurrentChildIndex(2);
        Assert.Equal(new[] { false, false, true }, sequence.children.Select(c => c.activeSelf));
        Assert.Equal("look2", sequence.CurrentChild.name);
    }

    [Fact]
    public void ParticleSystemDoneComesEachTimeTheSystemStopsUntilReset()
    {
        World.New();
        GameObject effect = new GameObject("effect");
        effect.SetActive(false);
        // Without playOnAwake nothing plays at start, so the first 40 frames give no event.
        effect.AddComponent<ParticleSystem>().playOnAwake = false;
        ParticleSystemEvent done = effect.AddComponent<ParticleSystemEvent>();
        effect.SetActive(true);
        int count = 0;
        done.ParticleSystemDone += target => count++;
        World.Frames(40);
        Assert.Equal(0, count);
        for (int play = 1; play <= 2; play++)
        {
            done.attachedParticleSystem.Play();
            World.Frames(40);
            Assert.Equal(play, count);
        }
        // After ResetEvent, a further play and stop give no event.
        done.ResetEvent();
        done.attachedParticleSystem.Play();
        World.Frames(40);
        Assert.Equal(2, count);
    }
}
