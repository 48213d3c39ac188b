/*
 * Fetches the state of every merchant listed in MerchantExcelManager and stores it in the player
 * data. The id list is built once in the constructor and is used both for the request and for
 * setMerchantData, so both cover the same merchants.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;

public class GetMerchantData_ClientRequest : ClientRequestBaseClass<GetMerchantDataResponse>
{
	private List<string> m_merchantIdList = new List<string>();
	private Action m_getMerchantSuccessAction;

	public GetMerchantData_ClientRequest(Action _getMerchantSuccessAction)
	{
		// 取所有商店列表
		foreach (MerchantExcelEntity merchant in MerchantExcelManager.Instance.GetList)
		{
			m_merchantIdList.Add(merchant.id);
		}
        m_getMerchantSuccessAction = _getMerchantSuccessAction;
    }

    /// <summary>
    /// When skipSendRequestDoAction is true, no request is made and the success action runs at once
    /// if one was given; otherwise the action is passed to sendRequest in a one-element list.
    /// </summary>
    public void SendRequest(bool skipSendRequestDoAction = false)
	{
		GetMerchantDataRequest request = new GetMerchantDataRequest(m_merchantIdList);

		List<Action> actionList = new List<Action>();
		actionList.Add(m_getMerchantSuccessAction);

		if (skipSendRequestDoAction == false)
		{
			this.sendRequest(request, actionList, true);
		}
		else if (m_getMerchantSuccessAction != null)
		{
			m_getMerchantSuccessAction();
		}
	}

	protected override void receiveServerResponseCallBack(GetMerchantDataResponse response)
	{
		foreach (string merchantId in m_merchantIdList)
		{
			if (response.detailResult.ContainsKey(merchantId))
			{
			}
		}

		// The response is stored without checking its result, and this happens before base
		// handling.
		DataManager.Instance.GetPlayerData.setMerchantData(m_merchantIdList, response.merchantData);

		base.receiveServerResponseCallBack(response);
	}
}
