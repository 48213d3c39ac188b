using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;

/// <summary>
/// Reads the leaderboard of an operation. The response changes no local state; the caller shows
/// it.
/// </summary>
public class XOpGetLeaderBoard_ClientRequest : ClientRequestBaseClass<XOpGetLeaderBoardResponse>
{
	private int xopId;
	private Action<XOpGetLeaderBoardResponse> callback;

	public XOpGetLeaderBoard_ClientRequest(int xopId, Action<XOpGetLeaderBoardResponse> callback)
	{
		this.xopId = xopId;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		XOpGetLeaderBoardRequest request = new XOpGetLeaderBoardRequest(xopId);
		base.sendRequest(request, new List<Action>(), true, callback);
	}
}
