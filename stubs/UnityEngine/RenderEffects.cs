// Stand-in for the engine's effect, sound and animation components (UnityEngine.ParticleSystem,
// AudioSource, AudioClip, Animator). Nothing is shown or heard: they keep the state the game's
// scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        /// <summary>Seconds of game time one play lasts.</summary>
        public float duration = 1f;
        private bool playing;
        private float endTime;

        public bool isPlaying { get { return playing && Time.time < endTime; } }

        /// <summary>True until played, and again once duration seconds of game time have passed.</summary>
        public bool isStopped { get { return !isPlaying; } }

        public void Play()
        {
            playing = true;
            endTime = Time.time + duration;
        }

        public void Stop() { playing = false; }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;

        /// <summary>Set by Play and cleared by Stop; there is no sound to end.</summary>
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    public class Animator : Behaviour
    {
        private HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name) { triggers.Add(name); }

        /// <summary>A trigger reads true once set: there is no state machine here to consume it.</summary>
        public bool GetBool(string name) { return triggers.Contains(name); }
    }
}
