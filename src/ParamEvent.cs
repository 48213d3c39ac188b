using System;
using System.Collections.Generic;

/// <summary>
/// A call due at a time, with the arguments it is handed.
/// </summary>
public class ParamEvent
{
	public float time;
	Action<object[]> func;
	object[] param;

	public ParamEvent(float time, Action<object[]> func, params object[] param)
	{
		this.time = time;
		this.func = func;
		this.param = param;
	}

	public void invoke()
	{
		func(param);
	}
}

/// <summary>
/// Orders events by due time, earliest first.
/// </summary>
public class ParamEventComparer : IComparer<ParamEvent>
{
	public int Compare(ParamEvent x, ParamEvent y)
	{
		return x.time.CompareTo(y.time);
	}
}
