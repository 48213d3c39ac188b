using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;

/// <summary>
/// Brings one roulette's record up to date on the server, or resets its wheel for a price (a manual
/// refresh); on success the server's record replaces the local one and the price is taken.
/// </summary>
public class RefreshSingleRoulette_ClientRequest : ClientRequestBaseClass<RefreshSingleRouletteResponse>
{
    string rouletteId;
    int xopId;
    bool isManualRefresh;
    Action<RefreshSingleRouletteResponse> callback;

    public RefreshSingleRoulette_ClientRequest(string rouletteId, int xopId, bool isManualRefresh, Action<RefreshSingleRouletteResponse> callback = null)
    {
        this.rouletteId = rouletteId;
        this.xopId = xopId;
        this.isManualRefresh = isManualRefresh;
        this.callback = callback;
    }

    public void DoGOP_SendRequest()
    {
        sendRequest(new RefreshSingleRouletteRequest(rouletteId, xopId, isManualRefresh), null, true, callback);
    }

    protected override void receiveServerResponseCallBack(RefreshSingleRouletteResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            PlayerData playerData = DataManager.Instance.GetPlayerData;
            if (!playerData.rouletteDictionary.ContainsKey(rouletteId))
            {
                playerData.rouletteDictionary.Add(rouletteId, new Dictionary<int, RouletteDBEntity>());
            }
            playerData.rouletteDictionary[rouletteId][xopId] = response.updateRouletteData;
            new DeleteItemGOP(response.deleteItem.itemId, response.deleteItem.quantity, true).execute(playerData);
        }
        base.receiveServerResponseCallBack(response);
    }
}
