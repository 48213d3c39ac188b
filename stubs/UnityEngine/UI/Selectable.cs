// Stand-in for the game engine's Selectable, Button, Toggle and InputField (UnityEngine.UI): they keep their state;
// setting an InputField's text to a new value runs its onValueChanged listeners, as the engine does.
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public AnimationTriggers animationTriggers = new AnimationTriggers();
        Image m_image;

        // Unset, the target graphic is the Image on the same object, as the editor sets it.
        public Image image
        {
            get { if (m_image == null) m_image = GetComponent<Image>(); return m_image; }
            set { m_image = value; }
        }

        public Animator animator { get { return GetComponent<Animator>(); } }
    }

    public class AnimationTriggers
    {
        public string normalTrigger = "Normal";
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        string m_text = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public string text
        {
            get { return m_text; }
            set
            {
                value = value ?? "";
                if (m_text == value) return;
                m_text = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
