using System;
using System.Collections.Generic;

/// <summary>
/// State machine driven by named transitions. invokeTransition only queues; syncUpdate applies the
/// queued transitions in order (a transition with no pair leaving the current state is dropped),
/// then runs the current state's update.
/// </summary>
public class StateMachineController<TState, TTransition>
{
	Dictionary<TState, StateMachineState<TState>> states = new Dictionary<TState, StateMachineState<TState>>();
	Dictionary<TTransition, List<StateMachineTransition<TState>>> transitions = new Dictionary<TTransition, List<StateMachineTransition<TState>>>();
	public Queue<TTransition> transitionQueue = new Queue<TTransition>();
	public TState currentState;
	bool isWorking;

	public void init()
	{
		states.Clear();
		transitions.Clear();
		transitionQueue.Clear();
		isWorking = false;
	}

	public void addState(StateMachineState<TState> state)
	{
		states[state.state] = state;
	}

	/// <summary>
	/// One transition name may hold several pairs, e.g. one for each state it may leave.
	/// </summary>
	public void addTransition(TTransition transitionType, StateMachineTransition<TState> transition)
	{
		if (!transitions.ContainsKey(transitionType))
		{
			transitions.Add(transitionType, new List<StateMachineTransition<TState>>());
		}
		transitions[transitionType].Add(transition);
	}

	/// <summary>
	/// Sets the state directly, without running any enter or exit function.
	/// </summary>
	public void setIsWorking(bool isWorking, TState startState)
	{
		this.isWorking = isWorking;
		currentState = startState;
		transitionQueue.Clear();
	}

	public void invokeTransition(TTransition transitionType)
	{
		transitionQueue.Enqueue(transitionType);
	}

	public void clearAllTrasition()
	{
		transitionQueue.Clear();
	}

	public void syncUpdate(float deltaTime)
	{
		if (!isWorking) return;

		while (transitionQueue.Count > 0)
		{
			TTransition transitionType = transitionQueue.Dequeue();
			List<StateMachineTransition<TState>> pairs;
			if (!transitions.TryGetValue(transitionType, out pairs)) continue;
			foreach (var pair in pairs)
			{
				if (EqualityComparer<TState>.Default.Equals(pair.from, currentState))
				{
					StateMachineState<TState> fromState;
					if (states.TryGetValue(currentState, out fromState) && fromState.exitState != null) fromState.exitState(currentState);
					currentState = pair.to;
					StateMachineState<TState> toState;
					if (states.TryGetValue(currentState, out toState) && toState.enterState != null) toState.enterState(currentState);
					break;
				}
			}
		}

		StateMachineState<TState> state;
		if (states.TryGetValue(currentState, out state) && state.syncUpdate != null)
		{
			state.syncUpdate(currentState, deltaTime);
		}
	}
}

public class StateMachineState<TState>
{
	public TState state;
	public Action<TState, float> syncUpdate;
	public Action<TState> enterState;
	public Action<TState> exitState;

	public StateMachineState(TState state, Action<TState, float> syncUpdate = null, Action<TState> enterState = null, Action<TState> exitState = null)
	{
		this.state = state;
		this.syncUpdate = syncUpdate;
		this.enterState = enterState;
		this.exitState = exitState;
	}
}

public class StateMachineTransition<TState>
{
	public TState from;
	public TState to;

	public StateMachineTransition(TState from, TState to)
	{
		this.from = from;
		this.to = to;
	}
}
