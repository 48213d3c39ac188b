using System;
using Dorvimex.Game.Photon.Operations;

/// <summary>
/// Recovery helpers used when client and server data disagree.
/// </summary>
public static class UIHandleError
{
	/// <summary>
	/// 清空資料, 重load一次Allget的資料
	/// </summary>
	public static void ReloadAllData(Action<GetAllDataResponse> c)
	{
		GetAllDataClientRequest request = new GetAllDataClientRequest(c);
		request.doGopSendRequest();
	}

	/// <summary>
	/// Handles the GetAllResponse events. NOT Yet.
	/// </summary>
	/// <param name="response">Response.</param>
	private static void HandleGetAllResponseEvents(GetAllDataResponse response)
	{
	}
}
