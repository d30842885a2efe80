/*
 * Wraps a list of SoundClip objects; getList returns the live list, while ToArray returns a
 * separate array copy.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Sound;

public class SoundClipList
{
    public List<SoundClip> sounds;

    public int Count
    {
        get
        {
            return sounds.Count;
        }
    }

    public SoundClipList()
    {
        this.sounds = new List<SoundClip>();
    }

    public SoundClip[] ToArray()
    {
        return sounds.ToArray();
    }

    public void Add(SoundClip clip)
    {
        sounds.Add(clip);
    }

    public List<SoundClip> getList()
    {
        return sounds;
    }
}
