// Stand-in for the Unity engine (not Unity's code): audio, particles and renderers as plain data
// on game time. No sound device, no renderer; a sound prints "sound: <clip name>" when it starts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        float startTime;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            Console.WriteLine("sound: " + clip.name);
            startTime = Time.time;
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        void Update()
        {
            if (isPlaying && !loop && Time.time - startTime >= clip.length)
            {
                isPlaying = false;
            }
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool playOnAwake = true;
        float startTime;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            startTime = Time.time;
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        void Update()
        {
            // This stub stops the system once duration has passed, unlike Unity, where a looping
            // system plays until stopped.
            if (isPlaying && Time.time - startTime >= duration)
            {
                isPlaying = false;
            }
        }
    }

    public class SpriteRenderer : Component
    {
        public int sortingOrder;
        public Color color = new Color(1, 1, 1);
    }

    public class Animator : Behaviour
    {
        public string state;

        public void Play(string stateName)
        {
            // This stub only records the state name; Unity's Animator plays that state's
            // animation.
            state = stateName;
        }
    }

    public class LineRenderer : Component
    {
        public List<Vector3> positions = new List<Vector3>();

        public int positionCount
        {
            get { return positions.Count; }
            set { positions = new List<Vector3>(new Vector3[value]); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }
}
