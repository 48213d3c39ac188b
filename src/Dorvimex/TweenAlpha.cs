/*
 * Fades the alpha of the Graphic on the same GameObject once, when the component first runs. Awake
 * sets the alpha to From at once, and Start then fades it to To over Duration seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dorvimex
{
    [AddComponentMenu("Dorvimex/Tween/Tween Alpha")]
    [RequireComponent(typeof(Graphic))]
    public class TweenAlpha : MonoBehaviour
    {
    private Graphic m_graphic;
    /// <summary>
    /// Looks up the Graphic on first access and reuses it afterwards. RequireComponent makes sure
    /// one is present.
    /// </summary>
    private Graphic CachedGraphic
    {
        get
        {
            if (m_graphic == null)
            {
                m_graphic = this.GetComponent<Graphic>();
            }

            return m_graphic;
        }
    }

        [Range(0f, 1f)]
        public float From = 1f;

        [Range(0f, 1f)]
        public float To = 1f;

        public float Duration = 1f;
        // Use this for initialization
        void Awake()
        {
            // A zero duration applies From at once, so the fade in Start begins from it. For
            // example, From 0 and To 1 make the graphic start hidden and then fade in.
            CachedGraphic.CrossFadeAlpha(From, 0f, false);
        }

        void Start()
        {
            CachedGraphic.CrossFadeAlpha(To, Duration, false);
        }
    }
}
