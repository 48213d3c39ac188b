using System;
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using UnityEngine;

/// <summary>
/// Keeps the loading units that wait on the server. The loading page opens with the first unit
/// that shows it and closes with the last; ending a unit runs its action list. A unit started
/// with a request and endOnResponse ends by itself once that request's response has been handled;
/// a unit that outlives its timeout gives them all up and calls the error action.
/// </summary>
public class ClientLoadingSystem : MonoBehaviour
{
	private class LoadingUnit
	{
		public bool showLoadingPage;
		public RequestBase request;
		public List<Action> actionList;
		public bool endOnResponse;
		public float deadline;
	}

	public const float DefaultTimeout = 20f;

	private static ClientLoadingSystem s_instance;
	public static ClientLoadingSystem Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject systemObject = new GameObject("ClientLoadingSystem");
				DontDestroyOnLoad(systemObject);
				s_instance = systemObject.AddComponent<ClientLoadingSystem>();
			}
			return s_instance;
		}
	}

	private Action m_openLoadingAction;
	private Action m_closeLoadingAction;
	private Action m_errorLoadingAction;
	private Dictionary<object, LoadingUnit> m_units = new Dictionary<object, LoadingUnit>();
	private int m_lastUnitCode = 0;

	public void init(Action openLoadingAction, Action closeLoadingAction, Action errorLoadingAction)
	{
		m_openLoadingAction = openLoadingAction;
		m_closeLoadingAction = closeLoadingAction;
		m_errorLoadingAction = errorLoadingAction;
		m_units.Clear();
	}

	/// <summary>
	/// A unit for one request; its owner ends it with the returned code when the response comes.
	/// </summary>
	public int startUnitLoading_Request(bool showLoadingPage, RequestBase request, List<Action> actionList)
	{
		int unitCode = ++m_lastUnitCode;
		startUnit(unitCode, showLoadingPage, request, actionList, false, DefaultTimeout);
		return unitCode;
	}

	public void startUnitLoading_Specific(bool showLoadingPage, string unitName, RequestBase request = null, List<Action> actionList = null, bool endOnResponse = true, float timeout = DefaultTimeout)
	{
		startUnit(unitName, showLoadingPage, request, actionList, endOnResponse, timeout);
	}

	private void startUnit(object key, bool showLoadingPage, RequestBase request, List<Action> actionList, bool endOnResponse, float timeout)
	{
		bool wasShown = isLoadingPageShown();
		m_units[key] = new LoadingUnit
		{
			showLoadingPage = showLoadingPage,
			request = request,
			actionList = actionList ?? new List<Action>(),
			endOnResponse = endOnResponse,
			deadline = Time.realtimeSinceStartup + timeout,
		};
		if (!wasShown && showLoadingPage && m_openLoadingAction != null)
		{
			m_openLoadingAction();
		}
	}

	public void endUnitLoading(int unitCode)
	{
		endUnit(unitCode);
	}

	public void endUnitLoading(string unitName)
	{
		endUnit(unitName);
	}

	private void endUnit(object key)
	{
		LoadingUnit unit;
		if (!m_units.TryGetValue(key, out unit))
		{
			return;
		}
		m_units.Remove(key);
		closeIfNothingShown(unit);
		foreach (Action action in unit.actionList)
		{
			if (action != null)
			{
				action();
			}
		}
	}

	/// <summary>
	/// Ends the units that wait on the request this response answers.
	/// </summary>
	internal void endUnitLoadingByResponse(ResponseBase response)
	{
		var answered = new List<object>();
		foreach (var pair in m_units)
		{
			if (pair.Value.endOnResponse && pair.Value.request != null && pair.Value.request.operationId == response.operationId)
			{
				answered.Add(pair.Key);
			}
		}
		foreach (object key in answered)
		{
			endUnit(key);
		}
	}

	private bool isLoadingPageShown()
	{
		foreach (LoadingUnit unit in m_units.Values)
		{
			if (unit.showLoadingPage)
			{
				return true;
			}
		}
		return false;
	}

	private void closeIfNothingShown(LoadingUnit endedUnit)
	{
		if (endedUnit.showLoadingPage && !isLoadingPageShown() && m_closeLoadingAction != null)
		{
			m_closeLoadingAction();
		}
	}

	void Update()
	{
		foreach (LoadingUnit unit in m_units.Values)
		{
			if (Time.realtimeSinceStartup > unit.deadline)
			{
				failLoading();
				return;
			}
		}
	}

	/// <summary>
	/// Gives up every unit: the loading page closes and the error action runs.
	/// </summary>
	internal void failLoading()
	{
		bool wasShown = isLoadingPageShown();
		m_units.Clear();
		if (wasShown && m_closeLoadingAction != null)
		{
			m_closeLoadingAction();
		}
		if (m_errorLoadingAction != null)
		{
			m_errorLoadingAction();
		}
	}
}
