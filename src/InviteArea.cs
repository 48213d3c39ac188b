using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;

/// <summary>
/// The friend pop-up's list of the players the player invited (by gift code), each as a friend
/// row of the invite page; asked again from the server after a reward is taken.
/// </summary>
public class InviteArea : MonoBehaviour
{
	public GameObject invitedListArea;

	public void init()
	{
		reGetPlayerList();
	}

	public void reGetPlayerList()
	{
		new GetPlayerListClientRequest(null, GetPlayerListType.InviteFromGiftCode, showPlayerList).doGopSendRequest(true);
	}

	private void showPlayerList(GetPlayerListResponse response)
	{
		MultiUIPanelBase.DestroyAllChildGameObject(invitedListArea);
		if (response.playerList == null)
		{
			return;
		}
		foreach (PlayerPartialData player in response.playerList)
		{
			UI_PrefabLoader.Load(PrefabName.InvitedListSItem, invitedListArea, typeof(UI_FriendListPopUp)).GetComponent<FriendListSItem>()
				.init(player, FriendListSItem.CurrentPage.InviteList, null);
		}
	}
}
