// Stand-in for Unity's UnityEngine.AudioSource, AudioClip, AudioDataLoadState and AudioListener: a source keeps its
// settings and plays its clip in time (real time, as audio runs on when the game's time is scaled): it stops when the
// clip's length has passed unless it loops. No sound is made.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioDataLoadState
    {
        // 0 is Unity's Unloaded.
        Loaded = 2
    }

    public sealed class AudioClip : Object
    {
        /* The loader's part (Unity imports clips): the host makes a clip with its name and length in seconds. */
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        /* A blank clip, the placeholder of a sound the project doesn't ship (as the loader makes assets): no samples. */
        private AudioClip() : this(string.Empty, 0f) { }

        public float length { get; }

        // Unity preloads clip data by default.
        public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Loaded;

        public bool LoadAudioData()
        {
            loadState = AudioDataLoadState.Loaded;
            return true;
        }

        public bool UnloadAudioData()
        {
            loadState = default(AudioDataLoadState);
            return true;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> enabledSources = new List<AudioSource>();

        private float sourceVolume = 1f;
        // The playing state: not copied with the source.
        [NonSerialized] private bool playing;
        [NonSerialized] private bool paused;
        [NonSerialized] private float playTime;
        // Seconds left of each PlayOneShot sound still sounding.
        [NonSerialized] private readonly List<float> oneShotsLeft = new List<float>();

        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public float volume
        {
            get { return sourceVolume; }
            set { sourceVolume = Mathf.Clamp01(value); }
        }

        public bool isPlaying { get { return (playing && !paused) || oneShotsLeft.Count > 0; } }

        /* Seconds into the clip. */
        public float time { get { return playTime; } }

        internal override void BecameEnabled()
        {
            enabledSources.Add(this);
            if (playOnAwake)
            {
                Play();
            }
        }

        internal override void BecameDisabled()
        {
            enabledSources.Remove(this);
            Stop();
        }

        /* Plays the clip from its start; a disabled source or one without a clip doesn't play. */
        public void Play()
        {
            if (clip == null || !isActiveAndEnabled)
            {
                return;
            }
            playing = true;
            paused = false;
            playTime = 0f;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            playTime = 0f;
            oneShotsLeft.Clear();
        }

        public void Pause() { paused = playing; }

        public void UnPause() { paused = false; }

        /* Sounds the clip once beside the source's own clip, scaled in volume; it ends after the clip's length. */
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && isActiveAndEnabled)
            {
                oneShotsLeft.Add(clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f));
            }
        }

        internal void Advance(float deltaTime)
        {
            float played = deltaTime * Mathf.Abs(pitch);
            for (int i = oneShotsLeft.Count - 1; i >= 0; i--)
            {
                oneShotsLeft[i] -= deltaTime;
                if (oneShotsLeft[i] <= 0f)
                {
                    oneShotsLeft.RemoveAt(i);
                }
            }
            if (!playing || paused)
            {
                return;
            }
            float length = clip != null ? clip.length : 0f;
            playTime += played;
            if (playTime < length)
            {
                return;
            }
            if (loop)
            {
                playTime = length > 0f ? playTime % length : 0f;
            }
            else
            {
                playing = false;
                playTime = 0f;
            }
        }
    }
}
