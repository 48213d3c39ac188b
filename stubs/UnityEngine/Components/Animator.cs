// Stand-in for the game engine's Animator, StateMachineBehaviour, AnimatorStateInfo, RuntimeAnimatorController and
// AnimationClip (UnityEngine): the animator keeps the state last played and the parameters it was given; nothing is
// animated. Its state machine behaviours are made on first request, one per type, as its controller would hold them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] string m_state;
        [NonSerialized] Dictionary<string, object> m_parameters;
        [NonSerialized] List<StateMachineBehaviour> m_behaviours;

        Dictionary<string, object> Parameters { get { return m_parameters ?? (m_parameters = new Dictionary<string, object>()); } }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { m_state = stateName; }

        public void SetTrigger(string name) { Parameters[name] = true; }

        public void ResetTrigger(string name) { Parameters[name] = false; }

        public void SetBool(string name, bool value) { Parameters[name] = value; }

        public void SetInteger(string name, int value) { Parameters[name] = value; }

        public void SetFloat(string name, float value) { Parameters[name] = value; }

        // Back to the default state with the parameters unset.
        public void Rebind()
        {
            m_state = null;
            m_parameters = null;
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour { return GetBehaviours<T>()[0]; }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            if (m_behaviours == null) m_behaviours = new List<StateMachineBehaviour>();
            if (!m_behaviours.OfType<T>().Any()) m_behaviours.Add((T)Activator.CreateInstance(typeof(T), true));
            return m_behaviours.OfType<T>().ToArray();
        }
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo { }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        public float length;
    }
}
