/*
 * Shows one player row in a friend popup and sends the requests behind the row's buttons. init
 * copies the player's fields into the texts and remembers the player key and the list page the row
 * belongs to. It sets the optional texts and the gift button only where they are assigned. The
 * click handlers send accept, decline, search and gift requests for that player. Their callbacks
 * reload a list on UI_FriendListPopUp or open a detail or item popup, so init must run before any
 * click.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class FriendListSItem : MonoBehaviour {
    public enum CurrentPage
	{
		FriendList = 0,
		AcceptList,
		InviteList
	}

	public Image icon;
	public Text level;
	public Text playerName;
	public Text lastFunctionTime;
	public Text guildName;
	public Text totalFightPower;
	public Text guildTitle;
	public Text totalPowerTitle;
	public Text lastFunctionTimeTitle;
	public Text totalStar;
	public Text getCoopGiftText;
	public GameObject getConditionGiftButton;
	public Text getConditionGiftText;

	/// <summary>
	/// Key of the player shown in this row. Every request this row sends targets it.
	/// </summary>
	private int invitedPlayerKey = 0;
	private FriendListSItem.CurrentPage currentPage;
	private PlayerPartialData playerData;

	private HeroDBEntity leaderHero;

	public void init(PlayerPartialData data,FriendListSItem.CurrentPage page,HeroDBEntity hero) 
	{
		leaderHero = null;
		this.icon.sprite = ImageLoader.LoadPlayerIcon(data.picName);
		this.level.text = data.levelData.level.ToString ();
		this.playerName.text = data.nickName;
		if (this.lastFunctionTime != null) 
		{
			this.lastFunctionTime.text = data.playerFunctionTime.ToString ();
			this.lastFunctionTimeTitle.text = PanelContentExcelManager.GetContentText ("FriendList_LastUpdateTimeTitle");
		}
		this.guildName.text = data.guildName;
		this.guildTitle.text = PanelContentExcelManager.GetContentText ("FriendList_GuildTitle");
		this.totalFightPower.text = data.totalHeroFightPower.ToString ();
		this.totalPowerTitle.text = PanelContentExcelManager.GetContentText ("FriendList_TotalPowerTitle");
		this.invitedPlayerKey = data.playerKey;
		this.currentPage = page;
		this.playerData = data;
		if (hero != null) 
		{
			this.leaderHero = hero;
		}

		if (this.getConditionGiftButton != null) 
		{
			getConditionGiftButton.SetActive(false);
			Debug.Log(Dorvimex.Game.Utilities.GameDefinitions.Instance.INVITER_REWARD_CONDITION_LEVEL);
			// The claim button shows only when this player has reached the reward level and their
			// key is not yet in the local player's claimed list.
			if(data.levelData.level >= Dorvimex.Game.Utilities.GameDefinitions.Instance.INVITER_REWARD_CONDITION_LEVEL){
				if (!DataManager.Instance.GetPlayerData.playerDBEntity.ConditionGiftGotMemberList.Contains(data.playerKey))
				{
					getConditionGiftButton.SetActive(true);
				}	
			}
		}
		if(getConditionGiftText != null)
		{
			getConditionGiftText.text = PanelContentExcelManager.GetContentText("InvitedPlayer_GetGiftButton");
		}
		if(this.totalStar != null)
		{
			// The star count is read from the player's token map under the star item id. A missing
			// map or entry shows 0.
			if (data.playerTokens != null && data.playerTokens.ContainsKey (GameDefinitions.Instance.ITEM_STAR_ID))
			{
				this.totalStar.text = data.playerTokens[GameDefinitions.Instance.ITEM_STAR_ID].quantity.ToString();
			}
			else
			{
				this.totalStar.text = "0";
			}
		}
		if(getCoopGiftText != null)
		{
			// White text marks a player whose co-op reward is already in the local claimed list.
			// Red text marks one that is still unclaimed.
			if(DataManager.Instance.GetPlayerData.playerDBEntity.CoopGiftGotMemberList.Contains(data.playerKey))
			{
				getCoopGiftText.text = PanelContentExcelManager.GetContentText("InvitedPlayer_AlreadyGetCoopReward");
				getCoopGiftText.color = Color.white;
			}
			else
			{
				getCoopGiftText.text = PanelContentExcelManager.GetContentText("InvitedPlayer_NotGetCoopReward");
				getCoopGiftText.color = Color.red;
			}
		}
	}

	public void onClickAccept()
	{
		AcceptFriendClientRequest request = new AcceptFriendClientRequest (null, this.invitedPlayerKey, clickAcceptFriendCallback);
		request.doGopSendRequest ();
	}
	public void getConditionGiftCallback(GetConditionGiftResponse response)
	{
		// Each gained item is applied to the local player data before the popup lists them.
		for(int i = 0; i < response.gainItems.Count;i++)
		{
			GainItemGOP gainItemGOP = new GainItemGOP (response.gainItems[i]);
			gainItemGOP.execute (DataManager.Instance.GetPlayerData);
		}
		UI_GetItemPopUp.Instance.Show(response.gainItems);
		// A new list is built from the old keys plus this player and assigned back. The invite
		// area is then reloaded, so the rebuilt rows see the claim and hide the button.
		List<int> list = new List<int>();
		for(int i = 0 ; i<DataManager.Instance.GetPlayerData.playerDBEntity.ConditionGiftGotMemberList.Count;i++)
		{
			list.Add(DataManager.Instance.GetPlayerData.playerDBEntity.ConditionGiftGotMemberList[i]);
		}
		list.Add(invitedPlayerKey);
		DataManager.Instance.GetPlayerData.playerDBEntity.ConditionGiftGotMemberList = list;
		UI_FriendListPopUp.Instance.inviteArea.GetComponent<InviteArea>().reGetPlayerList();
	}

	public void onClickDeclineAccept()
	{
		List<int> temp = new List<int>();
		temp.Add(this.invitedPlayerKey);
		// On the friend list the same button removes the friend, and that list is read again.
		DeclineFriendClientRequest request = new DeclineFriendClientRequest (null, temp, currentPage == CurrentPage.FriendList ? (System.Action<DeclineFriendResponse>)clickDeclineFriendCallback : clickDeclineAccepListCallback);
		request.doGopSendRequest();
	}

	public void clickAcceptFriendCallback(AcceptFriendResponse response)
	{
		// On success the accept list is reloaded so the accepted entry leaves it. Otherwise the
		// result is shown as an alert for 1.5 seconds.
		if(response.result.IsGeneralSuccsess()){
		    UI_FriendListPopUp.Instance.onClickAcceptListButton();
		}else{
			TextAlertSystem.Instance.Show(response.result, 1.5f);
		}
	}

	/// <summary>
	/// The response result is not checked here, and the accept list is reloaded either way.
	/// </summary>
	public void clickDeclineAccepListCallback(DeclineFriendResponse response)
	{
		UI_FriendListPopUp.Instance.onClickAcceptListButton();
	}

	public void clickDeclineFriendCallback(DeclineFriendResponse response)
	{
   		UI_FriendListPopUp.Instance.onClickFriendListButton();
	}

    public void onClickDetail()
	{
		SearchPlayerClientRequest request = new SearchPlayerClientRequest (null, this.playerData.nickName, clickSearchCallback);
		request.doGopSendRequest ();
    }
	
	public void clickSearchCallback(SearchPlayerResponse response)
	{
		if(response.result.IsGeneralSuccsess()){
			AddFriendState state = AddFriendState.None;
			// The page this row was built for decides what the detail popup offers: accept for the
			// accept list, done for friends, and invite for the invite list.
			if (this.currentPage == CurrentPage.AcceptList) 
			{
				state = AddFriendState.AskForAccept;
			} 
			else if (this.currentPage == CurrentPage.FriendList)
			{
				state = AddFriendState.Done;
			}
			else if (this.currentPage == CurrentPage.InviteList) 
			{
				state = AddFriendState.Invite;
			}

            UI_FriendDetailPopUp.Instance.Show(response.player, state, response.hero,arenaData:response.arenaData,hyperArenaData: response.hyperArenaData);
		}else{
			TextAlertSystem.Instance.Show(response.result, 1.5f);
		}
    }

    public void onClickGetCondtion()
	{
		// Unlike the other requests here, this one takes the player key first and is sent with
		// doSendRequest.
		GetConditionGiftClientRequest _request = new GetConditionGiftClientRequest(this.invitedPlayerKey, null, getConditionGiftCallback);
		_request.doSendRequest ();
	}
}
