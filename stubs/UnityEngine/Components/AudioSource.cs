// Stand-in for the game engine's AudioSource (UnityEngine): keeps its clip, volume and pitch and whether it was
// told to play; no sound is made.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        [NonSerialized] bool m_playing;

        public void Play() { m_playing = true; }
    }
}
