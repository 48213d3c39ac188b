/*
 * Popup for a seven-day login reward event. refreshData rebuilds the day entries from the event
 * table, using a fixed button for day 7 and a loaded prefab for each other day. It marks each
 * entry claimable, already claimed or neither by running the client-side claim check for that day.
 * A click reruns the check and either sends a claim request or forwards the click to the item. A
 * successful response updates the stored login state, adds the reward to the player's items, shows
 * a confirm popup and rebuilds the list.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_LoginSevenDaysEventPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{

	private static UI_LoginSevenDaysEventPopUp m_instance;
	public GameObject itemGrid;
	public LoginSevenDaysItem sevenDayButton;
	/// <summary>
	/// Maps day number to its entry; refreshData rebuilds it and the click handler looks days up
	/// here.
	/// </summary>
	public Dictionary<int, LoginSevenDaysItem> loginSevenDaysItemList = new Dictionary<int, LoginSevenDaysItem>();


	public static UI_LoginSevenDaysEventPopUp Instance
	{
		get { 
			if(m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_LoginSevenDaysEventPopUp>();
			}
			return m_instance; 
		}
	}
	
	public override void Initialize()
	{
		base.Initialize();
	}
	
	public void Show()
	{
		
		Show(true);
	
		// The list is rebuilt here after opening, not in RenewData.
		refreshData();

	}
	
	public override void RenewData()
	{
		base.RenewData();
	}
	


	public void refreshData()
	{
		loginSevenDaysItemList=new Dictionary<int, LoginSevenDaysItem> ();
		// Destroys the loaded day prefabs; the day-7 button is not loaded here and is reused on
		// every refresh.
		MultiUIPanelBase.DestroyAllChildGameObject(itemGrid);
		foreach(LoginSevenDaysEventExcelEntity temp in LoginSevenDaysEventExcelManager.Instance.GetList)
		{
			LoginSevenDaysGetItemGOP gop=new LoginSevenDaysGetItemGOP(temp.Day,DataManager.Instance.GetPlayerData.synchronizedNowTime);
			GameOPResultCode gopResult=gop.check(DataManager.Instance.GetPlayerData);
			LoginSevenDaysItem temps;
			// Day 7 uses the dedicated button instead of a grid prefab.
			if(temp.Day==7)
			{
				temps=sevenDayButton;
			}
			else
			{
				temps=UI_PrefabLoader.Load("LoginSevenDaysItem", itemGrid, this.GetType()).GetComponent<LoginSevenDaysItem>();
			}
			 // Check results other than Success and LoginSevenDaysAlreadyGot leave the type at
			 // None.
			 LoginSevenDaysItem.LoginSevenDaysItemType itemType=LoginSevenDaysItem.LoginSevenDaysItemType.None;
			if(gopResult==GameOPResultCode.Success)
			{
				itemType=LoginSevenDaysItem.LoginSevenDaysItemType.CanGet;
			}
			else if(gopResult==GameOPResultCode.LoginSevenDaysAlreadyGot)
			{
				itemType=LoginSevenDaysItem.LoginSevenDaysItemType.AlreadyGot;
			}

			temps.SetParameter(temp.Day,temp.GetItem,itemType,LoginSevenDaysItemClickHandler); 
			// Indexer assignment overwrites, so a repeated day in the table keeps its last entry.
			loginSevenDaysItemList[temp.Day]=temps;
		}
	}
	
	public bool showButtonRemainder()
	{
		// Uses the same per-day check as refreshData and stops at the first claimable day; an
		// empty table returns false.
		foreach(LoginSevenDaysEventExcelEntity temp in LoginSevenDaysEventExcelManager.Instance.GetList)
		{
			LoginSevenDaysGetItemGOP gop=new LoginSevenDaysGetItemGOP(temp.Day,DataManager.Instance.GetPlayerData.synchronizedNowTime);
			GameOPResultCode gopResult=gop.check(DataManager.Instance.GetPlayerData);
			if(gopResult==GameOPResultCode.Success)
			{
				return true;
			}
		}
		return false;
	}
	public void LoginSevenDaysItemClickHandler(int day)
	{
		LoginSevenDaysGetItemGOP gop=new LoginSevenDaysGetItemGOP(day,DataManager.Instance.GetPlayerData.synchronizedNowTime);
		GameOPResultCode gopResult=gop.check(DataManager.Instance.GetPlayerData);
		// If the check passes, the claim goes to the server; otherwise the item's own click runs,
		// which needs the day to be in loginSevenDaysItemList as filled by refreshData.
		if (gopResult.IsGeneralSuccsess()) {
			LoginSevenDaysGetItem_ClientRequest request=new LoginSevenDaysGetItem_ClientRequest(loginSevenDaysGetItemResponseHandler);
			request.DoGOP_SendRequest(day);
		}
		else
			loginSevenDaysItemList[day].Item.OnClick();
	}

	private void loginSevenDaysGetItemResponseHandler(LoginSevenDaysGetItemResponse response)
	{
		// A failed response changes nothing and shows no popup.
		if (response.resultCode.IsGeneralSuccsess()) {
			// Server state replaces the local login record before the reward is applied and the
			// list is redrawn, so refreshData's checks already see the claim.
			DataManager.Instance.GetPlayerData.playerDBEntity.loginSevenDays=response.loginSevenDays;
			GainItemGOP gainGop=new GainItemGOP(response.gainItem);
			gainGop.execute(DataManager.Instance.GetPlayerData);
			List<ItemDBEntity> itemList=new List<ItemDBEntity>();
			itemList.Add(response.gainItem);
			UI_ConfirmOnlyPopUp.Instance.Show("UI_LoginSevenDaysEventPopUp_GetItem",itemList);
			refreshData();
		}
	}
	
	public void BlackBackground_OnClick()
	{
		
		Hide(true);
	}
	
	
}
