// Stand-in for the game engine's Renderer, SpriteRenderer, MeshRenderer, ParticleSystemRenderer and ParticleSystem
// (UnityEngine): renderers keep their materials, color, sorting and enabled flag; nothing is drawn. A particle
// system plays for the engine's default duration (5 s) and its particles live the default lifetime (5 s) after
// that, unless it loops; Stop clears it at once.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        public int sortingOrder;
        public string sortingLayerName = "Default";

        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }

        // A renderer always draws with a material: an empty one gets the default.
        public Material material
        {
            get { if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material() }; return sharedMaterials[0]; }
            set { sharedMaterials = new[] { value }; }
        }

        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        const float Duration = 5f, Lifetime = 5f;
        public bool loop = true;
        public int maxParticles = 1000;
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_start, m_emittedUntil = float.NegativeInfinity;

        bool Emitting { get { return m_playing && (loop || Time.time < m_start + Duration); } }

        public bool isStopped { get { return !IsAlive(); } }

        public bool IsAlive() { return m_playing && (loop || Time.time < m_start + Duration + Lifetime) || Time.time < m_emittedUntil; }

        public void Play()
        {
            if (!Emitting) m_start = Time.time;
            m_playing = true;
        }

        public void Stop()
        {
            m_playing = false;
            m_emittedUntil = float.NegativeInfinity;
        }

        public void Emit(int count) { if (count > 0) m_emittedUntil = Math.Max(m_emittedUntil, Time.time + Lifetime); }
    }
}
