// Stand-in for Unity's AudioClip and AudioSource (UnityEngine): a source plays for its clip's length (real time, over pitch) unless looping.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip() { }
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        AudioClip _clip;
        // A scene's source holds a clip; a blank source gets a blank one-second clip.
        public AudioClip clip { get => _clip ??= new AudioClip { name = name }; set => _clip = value; }
        public float volume = 1f, pitch = 1f;
        public bool loop;
        public int timeSamples;
        bool playing;
        float startTime;

        public bool isPlaying => playing && enabled && gameObject.activeInHierarchy
            && (loop || pitch == 0f || Time.unscaledTime - startTime < clip.length / Math.Abs(pitch));

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            playing = true;
            startTime = Time.unscaledTime;
        }
        public void Stop() => playing = false;
        public void Pause() => playing = false;
    }
}
