// Stand-in for the game engine's Animator, StateMachineBehaviour, AnimatorStateInfo, RuntimeAnimatorController and
// AnimationClip (UnityEngine): the animator keeps the state last played and the parameters it was given; nothing is
// animated. Its state machine behaviours are made on first request, one per type, as its controller would hold them.
// A controller may list its states (AnimatorState: name, the trigger leading to it, a fixed length, the state after
// it, its behaviours' types; the first is the default): then the animator enters a state on Play or on its trigger
// (from another state: a state's trigger does not enter it again from itself), and the engine steps it each frame
// after Update, calling the behaviours' OnStateEnter/OnStateUpdate/OnStateExit and moving on after the state's
// length; the state's animation events (function names) are sent, evenly spread over its length, to the behaviours
// of the animator's object. An inactive animator starts again from the default state.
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

        [NonSerialized] AnimatorState m_current;
        [NonSerialized] float m_stateTime;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_state = stateName;
            Enter(States.FirstOrDefault(s => s.name == stateName));
        }

        public void SetTrigger(string name)
        {
            Parameters[name] = true;
            AnimatorState state = States.FirstOrDefault(s => s.trigger == name);
            if (state == null || state == m_current) return;
            Parameters[name] = false;
            Enter(state);
        }

        List<AnimatorState> States { get { return runtimeAnimatorController != null ? runtimeAnimatorController.states : new List<AnimatorState>(); } }

        IEnumerable<StateMachineBehaviour> BehavioursOf(AnimatorState state)
        {
            if (m_behaviours == null) m_behaviours = new List<StateMachineBehaviour>();
            foreach (Type type in state.behaviours)
            {
                if (!m_behaviours.Any(b => b.GetType() == type)) m_behaviours.Add((StateMachineBehaviour)Activator.CreateInstance(type, true));
                yield return m_behaviours.First(b => b.GetType() == type);
            }
        }

        void Enter(AnimatorState state)
        {
            if (state == null) return;
            AnimatorState previous = m_current;
            m_current = state;
            m_stateTime = 0;
            m_state = state.name;
            if (previous != null)
                foreach (StateMachineBehaviour b in BehavioursOf(previous).ToArray()) b.OnStateExit(this, new AnimatorStateInfo(), 0);
            foreach (StateMachineBehaviour b in BehavioursOf(state).ToArray()) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }

        internal void Step(float deltaTime)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                m_current = null;
                return;
            }
            if (m_current == null)
            {
                Enter(States.FirstOrDefault());
                return;
            }
            AnimatorState state = m_current;
            foreach (StateMachineBehaviour b in BehavioursOf(state).ToArray()) b.OnStateUpdate(this, new AnimatorStateInfo(), 0);
            float before = m_stateTime;
            m_stateTime += deltaTime * speed;
            for (int i = 0; i < state.events.Length && m_current == state; i++)
            {
                float due = state.length * (i + 1) / (state.events.Length + 1);
                if (before < due && m_stateTime >= due)
                    foreach (MonoBehaviour mb in gameObject.m_components.OfType<MonoBehaviour>().ToArray()) mb.Send(state.events[i]);
            }
            if (m_current == state && state.next != null && m_stateTime >= state.length)
                Enter(States.FirstOrDefault(s => s.name == state.next));
        }

        public void ResetTrigger(string name) { Parameters[name] = false; }

        public void SetBool(string name, bool value) { Parameters[name] = value; }

        public void SetInteger(string name, int value) { Parameters[name] = value; }

        public void SetFloat(string name, float value) { Parameters[name] = value; }

        // Back to the default state with the parameters unset.
        public void Rebind()
        {
            m_state = null;
            m_parameters = null;
            m_current = null;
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
        public List<AnimatorState> states = new List<AnimatorState>();
    }

    // A state of a controller asset (see the top comment).
    public class AnimatorState
    {
        public string name;
        public string trigger;
        public float length = 0.5f;
        public string next;
        public Type[] behaviours = new Type[0];
        public string[] events = new string[0];
    }

    public class AnimationClip : Object
    {
        public float length;
    }
}
