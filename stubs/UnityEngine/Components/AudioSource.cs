// Stand-in for the game engine's AudioSource (UnityEngine): keeps its clip, volume, pitch and loop flag; a played
// clip counts as playing for its length at the source's pitch, or until stopped when looping. No sound is made.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_start;

        public bool isPlaying { get { return m_playing && clip != null && (loop || Time.time < m_start + clip.length / Mathf.Abs(pitch)); } }

        public void Play()
        {
            m_playing = true;
            m_start = Time.time;
        }

        // A one-shot sound plays over the source's clip and leaves its state as it is.
        public void PlayOneShot(AudioClip clip) { }
    }
}
