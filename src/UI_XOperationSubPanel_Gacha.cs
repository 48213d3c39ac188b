/*
 * Shows the operation's gacha entries and buys one when clicked, applying the result to local
 * player data. Items are built only when gachaGrid is assigned, one per entry in gachaExtendList.
 * A click sends BuyGachaClientRequest with the gacha name and operation key. On success the
 * response's cost item is deleted and each gained item is added to the local player data before
 * the obtained items are shown.
 */
using UnityEngine.UI;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using UnityEngine;

public class UI_XOperationSubPanel_Gacha : UI_XOperationSubPanelBase
{
	#region Property
	public GridLayoutGroup gachaGrid;
	#endregion

	#region Variable
	List<XOperationGacha_SItem> sItemList = new List<XOperationGacha_SItem>();
	#endregion


	#region Override
	protected override void beforeSetData(XOperationBase data)
	{
        // Without a grid the panel builds nothing and leaves sItemList as it was.
        if (gachaGrid != null)
        {
			MultiUIPanelBase.DestroyAllChildGameObject(gachaGrid.gameObject);

			sItemList = new List<XOperationGacha_SItem>();

			foreach (XOperation_Gacha extendData in data.gachaExtendList)
			{
				GameObject go = UI_PrefabLoader.Load(typeof(XOperationGacha_SItem).ToString(), gachaGrid.gameObject , this.GetType());
				XOperationGacha_SItem sItem = go.GetComponent<XOperationGacha_SItem>();
				sItem.setData(data, extendData);
				sItem.setCallback(onClick_GachaItem);
				sItemList.Add(sItem);
			}
		}
	}

	protected override void afterSetData(XOperationBase data)
	{
		CoroutineRunner.Instance.StartCoroutine(afterSetData_WaitOneFrame(data));
	}

	System.Collections.IEnumerator afterSetData_WaitOneFrame(XOperationBase data)
	{
        // With no grid the coroutine ends at once, without waiting a frame or changing any size.
        if (gachaGrid != null)
        {
			yield return null;
			float descHeight = txtDesc.GetComponent<RectTransform>().sizeDelta.y;
			float newHeight = rectTransform.sizeDelta.y + descHeight;

			gachaGrid.GetComponent<RectTransform>().localPosition = new Vector3(gachaGrid.GetComponent<RectTransform>().localPosition.x,
												-1.0f * newHeight,
												gachaGrid.GetComponent<RectTransform>().localPosition.z
												);

			newHeight += gachaGrid.GetComponent<RectTransform>().sizeDelta.y;

			rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, newHeight);
        }
	}
	#endregion

    #region OnClick
	void onClick_GachaItem(XOperationGacha_SItem sitem)
	{
		// The request names the gacha and operation key, allows the NoMatter buy type, and passes
		// null and false for its remaining options.
		BuyGachaClientRequest request = new BuyGachaClientRequest(sitem.gachaData.gachaName,
		                                                            sitem.baseData.key,
		                                                            BuyGachaAllowType.NoMatter,
		                                                            null , false, onRecieveResponse);
		request.doGopSendRequest();
	}
	#endregion




	void onRecieveResponse(BuyGachaResponse response)
	{
        // A failure shows the result code and leaves player data untouched.
        if (!response.result.IsGeneralSuccsess())
        {
            TextAlertSystem.Instance.Show(response.result);
            return;
        }

        // The response's cost is removed from local player data first; the gains below are then
        // applied one GainItemGOP per returned item.
        DeleteItemGOP deleteItemGOP = new DeleteItemGOP(response.costItem.itemId, response.costItem.quantity , true);
        deleteItemGOP.execute(DataManager.Instance.GetPlayerData);

        foreach (ItemDBEntity itemDB in response.getItems)
        {
            GainItemGOP gainItemGOP = new GainItemGOP(itemDB);
            gainItemGOP.execute(DataManager.Instance.GetPlayerData);
        }

        // The same list that was just granted is shown in the popup.
        UI_GetItemPopUp.Instance.Show(response.getItems);
	}
}
