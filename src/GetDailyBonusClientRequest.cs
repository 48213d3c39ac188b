/*
 * Claims a daily bonus for a given year, month and day. The local GetDailyBonusGOP runs first and
 * sets getNormal on success, and the server request is sent whatever that result was. The response
 * handler sends a failure to handleResponseError and then passes every response to the base
 * handler.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class GetDailyBonusClientRequest : ClientRequestBaseClass<GetDailyBonusResponse>
{
	#region members
	private int year;
	private int month;
	private int day;
	private System.Action<GetDailyBonusResponse> callback;

	private bool getNormal = false;
	private bool getVIP = false;

	/// <summary>
	/// isVip is static, so every instance shares one value.
	/// </summary>
	public static bool isVip;
	#endregion

	public GetDailyBonusClientRequest(int mYear, int mMonth, int mDay, System.Action<GetDailyBonusResponse> callback)
	{
		year = mYear;
		month = mMonth;
		day = mDay;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{

		GetDailyBonusGOP dailyBonusGOP = new GetDailyBonusGOP(year, month, day);
		dailyBonusGOP.execute(DataManager.Instance.GetPlayerData);

		// A local failure only leaves getNormal false; it does not stop the request below.
		if(dailyBonusGOP.result.IsGeneralSuccsess())
		{
			getNormal = true;
		}

		GetDailyBonusRequest sendRequest = new GetDailyBonusRequest(year, month, day);
		base.sendRequest(sendRequest, new List<System.Action>(), true, callback);

	}

	protected override void receiveServerResponseCallBack(GetDailyBonusResponse response)
	{
		if ( response.result.IsGeneralSuccsess() )
		{

		} else {
            handleResponseError();
        }

		// This also runs after handleResponseError, so the base handler sees failed responses too.
		base.receiveServerResponseCallBack(response);
	}

	void Start ()
	{

	}
	
	void Update ()
	{

	}
}
