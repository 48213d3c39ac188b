using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;

/// <summary>
/// The leaderboards: one board at a time (arena by default), its top players as rows and the
/// player's own place below them.
/// </summary>
public class UI_RankingPanel : MultiUIPanelBase
{
    /// <summary>
    /// How many places a board shows.
    /// </summary>
    public int boardSize = 50;
    public GameObject rankArea;
    public RankMember selfData;
    public LeaderBoardType leaderBoardType = LeaderBoardType.ArenaRanking;

    private static UI_RankingPanel m_instance;
    public static UI_RankingPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RankingPanel>();
            }
            return m_instance;
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        requestBoard();
    }

    /// <summary>
    /// A board's tab: the LeaderBoardType's value.
    /// </summary>
    public void onClickBoard(int boardType)
    {
        leaderBoardType = (LeaderBoardType)boardType;
        requestBoard();
    }

    private void requestBoard()
    {
        GetLeaderBoardClientRequest request = new GetLeaderBoardClientRequest(leaderBoardType, 1, boardSize, 0, onBoard);
        request.DoGOP_SendRequest(false);
    }

    private void onBoard(GetLeaderBoardResponse response)
    {
        if (!response.resultCode.IsGeneralSuccsess())
        {
            return;
        }
        DestroyAllChildGameObject(rankArea);
        foreach (DorvimexTuple<int, PlayerDBEntity> place in response.targetData)
        {
            GameObject row = UI_PrefabLoader.Load(PrefabName.RankMember, rankArea, GetType());
            row.GetComponent<RankMember>().init(place.item1, place.item2, response.leaderBoardType);
        }
        // The player off the board (place 0) shows no place.
        if (response.urData.item1 > 0)
        {
            selfData.init(response.urData.item1, response.urData.item2, response.leaderBoardType);
        }
        else
        {
            selfData.init();
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
}
