/*
 * Lets the player reset or sweep the far quest at a chosen rank level. Callers set the level with
 * setNum and the rank id with setRankID before Show, since Init reads both to fill the rank name,
 * the level text and the sweep ticket count. Reset and sweep each check the level against the
 * player's current rank, then send a refresh request whose reply renews the far quest panel and
 * shows the result. The popup hides after either click, allowed or not.
 */
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using UnityEngine;
using UnityEngine.UI;
public class UI_FarQuestRankPopup : MultiUIPopUpPanel,IBlackGroundOnClick
{
	private int m_iRankCount;
	private bool m_bIsInit;
	private Button btn;
	[SerializeField]
	private Text m_tNowRank;
	private int m_iCourrntRank;
	private PlayerData _playerData;
	[SerializeField]
	private Text m_sweepNeedNum;
	[SerializeField]
	private Text iconText;
	[SerializeField]
	private Text sweepTicket;
	[SerializeField]
	private Button sweepBtn;
	[SerializeField]
	private GameObject ticket;
	[SerializeField]
	private ItemObject itemObj;
	private static UI_FarQuestRankPopup m_instance;

	private int resetNum;
	private string rankID;
    private RefreshFarQuest_ClientRequest refreshRequest;

	/// <summary>
	/// Fetched through the main UI manager only while no instance is cached; OnDestroy clears the
	/// cache so the next access fetches it again.
	/// </summary>
	public static UI_FarQuestRankPopup Instance{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_FarQuestRankPopup>();
			}

			return m_instance;
		}
	}

	private void OnDestroy()
	{
		m_instance = null;
	}
    public void Show()
    {
        Init();
        base.Show(true);
    }

	private void Init()
	{
		// Stored here and read by both click handlers, so Show must run before a reset or sweep
		// click.
		_playerData = DataManager.Instance.GetPlayerData;
		FarQuestRankExcelEntity result = FarQuestRankExcelManager.Instance.GetDataByID(rankID);
		this.m_tNowRank.text = string.Format(PanelContentExcelManager.GetContentText("UI_FarQuestRankPopUp_Content"), result.getRankName);
		this.iconText.text = resetNum.ToString();
		CheckSweep();
		itemObj.setItem(GameDefinitions.Instance.FARQUEST_SWEEP_ITEM);
		itemObj.setDisplayParameter(false,true,false,false);
		this.sweepTicket.text = GameDefinitions.Instance.FARQUEST_SWEEP_ITEM.quantity.ToString();
	}

	/// <summary>
	/// The sweep button shows only with at least one sweep ticket and a chosen level no higher than
	/// the finished rank level: with finished level 5, levels up to 5 show it and level 6 hides it.
	/// </summary>
	private void CheckSweep()
	{
		int finishRank = FarQuestRankExcelManager.Instance.GetRankLevelByRankID(_playerData.playerDBEntity.farQuestFinishRankId);
		this.sweepBtn.gameObject.SetActive(GameDefinitions.Instance.FARQUEST_SWEEP_ITEM.quantity > 0 && !(this.resetNum > finishRank));
	}

	public void setNum(int _num)
	{
		this.resetNum = _num;
	}

	public void setRankID(string _rankID)
	{
		this.rankID = _rankID;
	}


	public void OnResetClick()
	{
		// The current rank id is parsed as a number and compared with the chosen level, so rank
		// ids here must be numeric strings.
		m_iCourrntRank = int.Parse(FarQuestRankExcelManager.Instance.GetDataByPlayerData(_playerData).rankId);

		int Num = resetNum;
        if (Num <= m_iCourrntRank)
        {
            RankOnClick(Num, false);
        }
        else
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.FarQuestResetNotAllow, 1.5f);
        }

        Hide(true);
    }

	public void OnSweepClick()
	{
		m_iCourrntRank = int.Parse(FarQuestRankExcelManager.Instance.GetDataByPlayerData(_playerData).rankId);
		int Num = resetNum;
        if (Num <= m_iCourrntRank)
        {
		    SweepFarQuestGOP gop = new SweepFarQuestGOP(FarQuestRankExcelManager.Instance.GetRankIDbyRankLevel(Num), true);
            // A passing check goes ahead; a result whose string is "SweepTicketIsNotEnough" gets
            // the ticket alert, and any other failure gets the sweep-not-allowed alert.
            if(gop.check(_playerData).IsGeneralSuccsess())
            {
                RankOnClick(Num, true);
            }
            else if(gop.check(_playerData).ToString() == "SweepTicketIsNotEnough")
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.SweepTicketIsNotEnough, 1.5f);
            }
            else
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.FarQuestSweepNotAllow, 1.5f);
            }
            
        }
        else
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.FarQuestResetNotAllow, 1.5f);
        }

        Hide(true);
    }

	public void RankOnClick(int num , bool isSweep)
	{
        // The level is turned back into a rank id; this local hides the rankID field.
        string rankID = FarQuestRankExcelManager.Instance.GetRankIDbyRankLevel(num);
        refreshRequest = new RefreshFarQuest_ClientRequest((response)=>{
            UI_NewFarQuestPanel.Instance.RenewData();
            UI_YesOrNoPopUp.Instance.Hide(true);
            TextAlertSystem.Instance.Show(response.result, 1.5f);
        },rankID,isSweep);
        refreshRequest.DoGop_AndSendRequest(false);
    }
    public void BlackBackground_OnClick()
    {
        Hide(true);
    }
}
