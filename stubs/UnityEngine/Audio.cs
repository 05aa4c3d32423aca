// Stand-in for Unity's AudioSource and AudioClip: no sound is made, but a source plays its clip
// for the clip's length in unscaled time (faster at higher pitch), so isPlaying, time, Pause,
// UnPause, Stop and loop behave as the scripts expect.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>Host-facing: a silent clip of the given name and length in seconds.</summary>
        public static AudioClip Create(string name, float lengthSeconds) => new AudioClip { name = name, length = lengthSeconds };
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        bool paused;
        float startedAt;
        float startOffset;
        float pitchValue = 1f;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }


        public float pitch
        {
            get => pitchValue;
            set
            {
                float t = time;
                pitchValue = value;
                Seek(t);
            }
        }

        /// <summary>Playback position in seconds within the clip.</summary>
        public float time
        {
            get
            {
                float pos = Position();
                float len = clip != null ? clip.length : 0f;
                if (len <= 0f) return 0f;
                return loop ? pos % len : Math.Min(pos, len);
            }
            set => Seek(value);
        }

        public bool isPlaying => playing && !paused && clip != null && (loop ? clip.length > 0f : Position() < clip.length);

        /// <summary>Starts from the beginning, or from a time set while stopped.</summary>
        public void Play()
        {
            if (playing) startOffset = 0f;
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
        }

        public void Pause()
        {
            if (!playing || paused) return;
            startOffset = Position();
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = paused = false;
            startOffset = 0f;
        }

        float Position() => playing && !paused ? startOffset + (Time.unscaledTime - startedAt) * Math.Abs(pitchValue) : startOffset;

        void Seek(float t)
        {
            startOffset = Math.Max(0f, t);
            startedAt = Time.unscaledTime;
        }
    }
}
