/*
 * Reports a finished in-app purchase to the server with its billing type, payment id, receipt and
 * transaction id. The response is kept in res. On success a full data reload is requested and any
 * month cards opened by the purchase are shown one at a time; on failure the caller's callback
 * runs at once. In both paths the callback receives the saved response and the payment id.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using System.Collections.Generic;

public class PaymentClientRequest: ClientRequestBaseClass<DonePaymentResponse>
{
	private InAppBillingType billingType;
	
	private string paymentID;
	
	private string recipt;

	private string transId;


	private System.Action<DonePaymentResponse, string> callback;

	private DonePaymentResponse res;

	private List<GiftExcelEntity> m_openMonthCard;

	public PaymentClientRequest(InAppBillingType billingType, string paymentID, string recipt, string transId, System.Action<DonePaymentResponse, string> callback)
	{
		this.billingType = billingType;
		
		this.paymentID = paymentID;
		
		this.recipt = recipt;

		this.transId = transId;


		this.callback = callback;
	}
	
	public void doGopSendRequest()
	{
		DonePaymentRequest donePaymentRequest = new DonePaymentRequest (billingType, paymentID, recipt, transId);
		// The caller's callback is not given to the base send call; it is invoked from
		// afterLoadAllDataResponse instead.
		base.sendRequest(donePaymentRequest, null, true, null);
	}
	
	protected override void receiveServerResponseCallBack(DonePaymentResponse response)
	{
		// Saved first so that afterLoadAllDataResponse can pass it on, whichever path calls it.
		res = response;

		if ( response.result.IsGeneralSuccsess() )
		{
			GetAllDataClientRequest getDataRequest = new GetAllDataClientRequest(afterLoadAllDataResponse);
			getDataRequest.doGopSendRequest();
		}
		else
		{
			afterLoadAllDataResponse(null);
			return ;
		}

		m_openMonthCard = response.openMonthCard;

		showGetMonthCardPopUp();
	}

	/// <summary>
	/// Shows the first card and removes it, and hiding the popup calls back here. With two cards,
	/// the first shows, then the second shows after the first is hidden; an empty list shows
	/// nothing.
	/// </summary>
	private void showGetMonthCardPopUp(){
		if(m_openMonthCard.Count > 0){
			UI_GetMonthCardPopUp.Instance.setData(m_openMonthCard[0], onGetMonthCardPopUpHide);
			UI_GetMonthCardPopUp.Instance.Show();

			m_openMonthCard.RemoveAt(0);
		}

	}

	private void onGetMonthCardPopUpHide(){
		showGetMonthCardPopUp();
	}

	public void afterLoadAllDataResponse(GetAllDataResponse response)
	{
		if(callback != null)
		{
			callback.Invoke(res, paymentID);
		}
	}

	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
