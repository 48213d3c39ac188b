// Stand-in for the game engine's Graphic, MaskableGraphic, Text and Image (UnityEngine.UI): they keep what the
// code sets (text, sprite, color, material, fill) and give it back; nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        [NonSerialized] float m_fadeAlpha = 1f;

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        // The engine fades the drawn alpha (not color) over time; with nothing drawn, the target is kept.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { m_fadeAlpha = alpha; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_text = "";
        public int fontSize = 14;

        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        float m_fillAmount = 1f;

        public float fillAmount { get { return m_fillAmount; } set { m_fillAmount = Mathf.Clamp01(value); } }
    }
}
