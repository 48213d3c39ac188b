/*
 * Requests one slice of a leaderboard, chosen by board type, a from/to range and an excel id. The
 * reply reaches the caller's callback through the base class. A failed result code is shown to the
 * player; a successful one causes no local change here.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;

public class GetLeaderBoardClientRequest : ClientRequestBaseClass<GetLeaderBoardResponse>
{
    Action<GetLeaderBoardResponse> m_callBack;
    private LeaderBoardType leaderBoardType;
    /// <summary>
    /// These values are passed to the request unchanged; from and to are not checked here.
    /// </summary>
    private int from, to, excelId;
    public GetLeaderBoardClientRequest(LeaderBoardType leaderBoardType, int from, int to, int excelId, Action<GetLeaderBoardResponse> callback)
    {
        m_callBack = callback;
        this.leaderBoardType = leaderBoardType;
        this.from = from;
        this.to = to;
        this.excelId = excelId;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        GetLeaderBoardRequest request = new GetLeaderBoardRequest(leaderBoardType, from, to, excelId);

        List<Action> doLocalDoActionsInResponse = new List<Action>();

        sendRequest(request, doLocalDoActionsInResponse, true, m_callBack);
    }

    protected override void receiveServerResponseCallBack(GetLeaderBoardResponse response)
    {
        base.receiveServerResponseCallBack(response);

        if (response.resultCode.IsGeneralSuccsess())
        {
        }else
        {
            showGOPResultCode(response.resultCode);
        }
    }
}
