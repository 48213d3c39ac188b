/*
 * Lists the operation's exchange offers and performs an exchange of quantity 1 when one is
 * clicked. Each entry of exchangeExtendList gets an XOperationExchange_SItem that calls
 * onClick_exchageItems. The click first validates against local player data with
 * XOpExchangeGOP.check and alerts on failure. Otherwise it asks for confirmation before sending
 * the request. A successful response renews resources and refreshes every item, and layout is
 * adjusted one frame after data is set.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class UI_XOperationSubPanel_Exchange : UI_XOperationSubPanelBase
{
	#region Property
	public GridLayoutGroup exchangeGrid;
	#endregion
	#region Variable
	/// <summary>
	/// Rebuilt in beforeSetData and used after an exchange to refresh every offer, not just the
	/// clicked one.
	/// </summary>
	List<XOperationExchange_SItem> sItemList = new List<XOperationExchange_SItem>();
	#endregion



	#region Override
	protected override void beforeSetData(XOperationBase data)
	{
		MultiUIPanelBase.DestroyAllChildGameObject(exchangeGrid.gameObject);

		sItemList = new List<XOperationExchange_SItem>();


        foreach (XOperation_Exchange extendData in data.exchangeExtendList)
        {
            // The prefab is found by the item type's ToString name, so renaming the type changes
            // which prefab loads.
            GameObject go = UI_PrefabLoader.Load(typeof(XOperationExchange_SItem).ToString(), exchangeGrid.gameObject, this.GetType());
            XOperationExchange_SItem sItem = go.GetComponent<XOperationExchange_SItem>();
            sItem.setData(data, extendData);
            // This setData overload only registers the click callback; the overload above supplies
            // the offer data.
            sItem.setData(onClick_exchageItems);
            sItemList.Add(sItem);
        }
	}
	protected override void afterSetData(XOperationBase data)
	{
		CoroutineRunner.Instance.StartCoroutine(afterSetData_WaitOneFrame(data));
	}

	System.Collections.IEnumerator afterSetData_WaitOneFrame(XOperationBase data)
	{
		yield return null;

		float descHeight = txtDesc.GetComponent<RectTransform>().sizeDelta.y;
		// The grid is placed directly under panel height plus description height, and the panel
		// grows by the grid's height with no extra padding.
		float newHeight = rectTransform.sizeDelta.y + descHeight;

		exchangeGrid.GetComponent<RectTransform>().localPosition = new Vector3(exchangeGrid.GetComponent<RectTransform>().localPosition.x,
			-1.0f * newHeight,
			exchangeGrid.GetComponent<RectTransform>().localPosition.z
			);

		newHeight += exchangeGrid.GetComponent<RectTransform>().sizeDelta.y;



		rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, newHeight);
	}
	#endregion

	#region OnClick
	void onClick_exchageItems(XOperationExchange_SItem sitem)
	{
		XOpExchangeGOP request = new XOpExchangeGOP(data.key , sitem.data.key , 1);

		// The check runs locally before any popup; a failing code is shown as an alert and nothing
		// is sent.
		GameOPResultCode resultCode = request.check(DataManager.Instance.GetPlayerData);
        Debug.Log("exchange result code " + resultCode.ToString());
		if (!resultCode.IsGeneralSuccsess())
		{

			TextAlertSystem.Instance.Show(resultCode, 1.5f);
		}
		else
		{
			UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.DirectYesOrNo, () =>
			{

                // The request is sent only from the Yes handler; both handlers hide the popup.
                XExchange_ClientRequest exchangeRequest = new XExchange_ClientRequest(data.key, sitem.data.key, 1, XExchange_ClientRequest_Callback);
                exchangeRequest.doGopSendRequest();
                UI_YesOrNoPopUp.Instance.Hide(true);
            }
		  , () =>
		  {
			  UI_YesOrNoPopUp.Instance.Hide(true);
		  }
		  , "Buy this item?"
							   );

		}
	}
	#endregion





	void XExchange_ClientRequest_Callback(XExchangeResponse response)
	{
		// Failed responses produce no message here; only success renews resources and refreshes
		// items.
		if (response.resultCode.IsGeneralSuccsess())
		{

			UI_MainUIManager.Instance.RenewResourcesPanelAction();

			foreach (XOperationExchange_SItem sItem in sItemList)
			{
				sItem.refreshData();
			}
		}
	}
}
