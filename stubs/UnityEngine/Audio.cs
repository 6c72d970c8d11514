// Stand-in of the Unity engine (not the engine itself): AudioClip, AudioSource and UnityEngine.Audio.AudioMixer,
// own code written from the callers. Nothing is heard; playback is only tracked against Time.time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Set by the host; one second unless told otherwise.
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        float volumeField = 1f;
        bool started;
        float startTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get { return volumeField; } set { volumeField = Mathf.Clamp01(value); } }

        public bool isPlaying
        {
            get
            {
                if (!started || Time.time < startTime) return false;
                return clip != null && (loop || Time.time < startTime + clip.length);
            }
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            started = true;
            startTime = Time.time + delay;
        }

        public void Stop() { started = false; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
