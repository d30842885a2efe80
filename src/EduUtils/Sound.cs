/*
 * Playback is built from one shared manager component, named layers made on first use, clips tied
 * to a layer, and an AudibleSound for each play. Each play adds a fresh AudioSource to the
 * manager's object and copies the layer's volume into it, so a later change to Volume does not
 * reach sounds already playing. The manager's Update clears out stopped sounds and raises
 * SoundComplete unless Stop was called. SoundPlaylist chains its clips through that event.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EduUtils.Sound
{
    public static class SoundLayers
    {
        public const string BACKGROUND = "BACKGROUND";
        public const string SFX = "SFX";
        public const string VOICE = "VOICE";
    }

    /// <summary>
    /// Plays the clips added to it, each on its layer's volume, and tells when a sound has ended.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        static SoundManager instance;

        Dictionary<string, SoundLayer> layers = new Dictionary<string, SoundLayer>();
        /// <summary>
        /// Holds the sounds whose end has not been handled yet; Update takes each one out when its
        /// source stops.
        /// </summary>
        List<AudibleSound> playing = new List<AudibleSound>();

        /// <summary>
        /// The null check is also true for a destroyed manager, as after a scene unload, so the
        /// next call builds a fresh one.
        /// </summary>
        public static SoundManager getInstance()
        {
            if (instance == null)
            {
                instance = new GameObject("SoundManager").AddComponent<SoundManager>();
            }
            return instance;
        }

        /// <summary>
        /// Forgets the instance, so the next getInstance makes a new one; sounds already playing go on.
        /// </summary>
        public static void reset()
        {
            instance = null;
        }

        public SoundClip addSound(AudioClip clip, string layer)
        {
            SoundClip sound = new SoundClip(clip, getLayerByName(layer), this);
            getLayerByName(layer).clips.Add(sound);
            return sound;
        }

        public List<SoundClip> addSounds(AudioClip[] clips, string layer)
        {
            // ToList makes every clip be added now; a bare Select would add nothing until
            // something enumerated it.
            return clips.Select(c => addSound(c, layer)).ToList();
        }

        public SoundLayer getLayerByName(string layerName)
        {
            if (!layers.ContainsKey(layerName))
            {
                layers[layerName] = new SoundLayer();
            }
            return layers[layerName];
        }

        public AudibleSound Play(SoundClip clip)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip.clip;
            source.volume = clip.layer.Volume;
            source.Play();
            AudibleSound sound = new AudibleSound(clip, source);
            playing.Add(sound);
            return sound;
        }

        public SoundPlaylist createPlaylist(List<SoundClip> clips)
        {
            return new SoundPlaylist(clips);
        }

        void Update()
        {
            // The finished sounds are copied first because the loop removes them from playing. A
            // looping sound stays in the list until it is stopped, since its source keeps playing.
            foreach (AudibleSound sound in playing.Where(s => !s.isPlaying).ToList())
            {
                playing.Remove(sound);
                Destroy(sound.source);
                // Ended runs after the sound is removed. A handler that plays another sound, as
                // SoundPlaylist does, adds to playing without disturbing this loop, which walks a
                // copy.
                sound.Ended();
            }
        }
    }

    public class SoundLayer
    {
        internal List<SoundClip> clips = new List<SoundClip>();

        public float Volume { get; set; } = 1;

        public SoundClip getSoundByName(string clipName)
        {
            return clips.FirstOrDefault(c => c.clip.name == clipName);
        }
    }

    public class SoundClip
    {
        internal AudioClip clip;
        internal SoundLayer layer;
        SoundManager manager;

        internal SoundClip(AudioClip clip, SoundLayer layer, SoundManager manager)
        {
            this.clip = clip;
            this.layer = layer;
            this.manager = manager;
        }

        public float Length
        {
            get { return clip.length; }
        }

        public AudibleSound Play()
        {
            return manager.Play(this);
        }
    }

    public class AudibleSound
    {
        public delegate void SoundCompleteDelegate(AudibleSound sound);

        /// <summary>
        /// Raised once, when the sound ends by itself.
        /// </summary>
        public event SoundCompleteDelegate SoundComplete;

        internal AudioSource source;
        bool stopped;

        internal AudibleSound(SoundClip sound, AudioSource source)
        {
            Sound = sound;
            this.source = source;
        }

        public SoundClip Sound { get; private set; }

        public bool isPlaying
        {
            get { return source.isPlaying; }
        }

        public bool loop
        {
            get { return source.loop; }
            set { source.loop = value; }
        }

        public void Stop()
        {
            // Once stopped, isPlaying is false, so the manager's next Update destroys the source
            // and removes the sound without raising SoundComplete.
            stopped = true;
            source.Stop();
        }

        internal void Ended()
        {
            if (!stopped && SoundComplete != null)
            {
                SoundComplete(this);
            }
        }
    }

    /// <summary>
    /// Plays its clips one after another.
    /// </summary>
    public class SoundPlaylist
    {
        List<SoundClip> clips;
        AudibleSound current;
        int next;
        bool stopped;

        internal SoundPlaylist(List<SoundClip> clips)
        {
            this.clips = clips;
        }

        public float totalLength
        {
            // Each clip starts on the manager Update after the previous one stops, so the time
            // heard runs slightly longer than this sum.
            get { return clips.Sum(c => c.Length); }
        }

        public void Play()
        {
            stopped = false;
            next = 0;
            playNext(null);
        }

        void playNext(AudibleSound ended)
        {
            // The chain ends when the list runs out or Stop was called; an empty list plays
            // nothing.
            if (stopped || next >= clips.Count)
            {
                return;
            }
            // With three clips, the end of clip 0 plays clip 1, the end of clip 1 plays clip 2,
            // and the end of clip 2 finds next at 3 and stops.
            current = clips[next++].Play();
            current.SoundComplete += playNext;
        }

        public void Stop()
        {
            stopped = true;
            if (current != null)
            {
                current.Stop();
            }
        }
    }
}
