// Plain stand-in for the Unity engine: audio timing only. A source plays for its clip's length
// (or while it loops); no sound is made.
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
        public bool loop;
        public float volume = 1f;
        public float spatialBlend;
        [NonSerialized] internal AudioClip playing;
        [NonSerialized] float startAt = -1f, endAt = -1f;

        /// <summary>True from Play, PlayOneShot or PlayDelayed until the clip ends (a looping clip never ends).</summary>
        public bool isPlaying
        {
            get { return startAt >= 0 && (loop && playing == clip || Time.unscaledTime < endAt); }
        }

        /// <summary>Whether it is sounding now: playing and past PlayDelayed's delay.</summary>
        internal bool audible { get { return isPlaying && Time.unscaledTime >= startAt; } }

        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay)
        {
            playing = clip;
            startAt = Time.unscaledTime + delay;
            endAt = startAt + (clip != null ? clip.length : 0f);
        }
        public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }
        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (!isPlaying) startAt = Time.unscaledTime;
            playing = oneShot;
            endAt = Math.Max(endAt, Time.unscaledTime + (oneShot != null ? oneShot.length : 0f));
        }
        public void Pause() { startAt = endAt = -1f; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [NonSerialized] internal readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
    }
}
