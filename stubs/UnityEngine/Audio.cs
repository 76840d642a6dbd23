// Stand-in for the Unity engine: audio (clips and sources that keep time but make no sound).
using UnityEngine.Audio;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        internal static AudioClip Placeholder(string name, float length)
        {
            return new AudioClip { name = name, length = length };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public float volume = 1f;
        public AudioMixerGroup outputAudioMixerGroup;
        private bool played;
        private float startTime;

        public bool isPlaying
        {
            get { return played && clip != null && (loop || Time.realtimeSinceStartup - startTime < clip.length); }
        }

        public void Play()
        {
            played = true;
            startTime = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            played = false;
        }
    }
}
