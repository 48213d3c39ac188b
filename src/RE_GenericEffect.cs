/*
 * Pooled animated effect: init pushes a speed factor into the Animator's timeFactor float and
 * fires its Start trigger, and DestroyGameObject returns the component to targetPool when one is
 * set, otherwise destroys the GameObject. Without an animator both animation calls do nothing.
 */
using UnityEngine;

public class RE_GenericEffect : MonoBehaviour
{
    public Animator animator;
    public ComponentPool<RE_GenericEffect> targetPool;

    private void Awake()
    {
    }
    public void init(float timeFactor)
    {
        if(animator != null)
        {
            this.setTimeFactor(timeFactor);
            animator.SetTrigger("Start");
        }
    }
    public void setTimeFactor(float timeFactor)
    {
        if (animator != null)
        {
            animator.SetFloat("timeFactor", timeFactor);
        }
    }

    public void DestroyGameObject()
    {
        if (this.targetPool != null)
        {
            this.targetPool.destroyOneComponent(this);
        }
        else
        {
            GameObject.Destroy(this.gameObject);
        }
    }
}
