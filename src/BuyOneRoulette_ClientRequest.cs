/*
 * Sends one roulette spin for the stored roulette id and xop id. On success it updates the
 * player's local data in order: it stores the returned roulette record, removes the cost item,
 * then grants the item won.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;

/// <summary>
/// Spins one roulette once; on success the server's roulette record replaces the local one, the price
/// is taken and the item won is granted.
/// </summary>
public class BuyOneRoulette_ClientRequest : ClientRequestBaseClass<BuyOneRouletteResponse>
{
    string rouletteId;
    int xopId;
    bool isPayAlternative;
    Action<BuyOneRouletteResponse> callback;

    public BuyOneRoulette_ClientRequest(string rouletteId, int xopId, bool isPayAlternative, Action<BuyOneRouletteResponse> callback = null)
    {
        this.rouletteId = rouletteId;
        this.xopId = xopId;
        this.isPayAlternative = isPayAlternative;
        this.callback = callback;
    }

    public void DoGOP_SendRequest()
    {
        // No action list is passed, and the callback is null when the caller leaves out the
        // default argument.
        sendRequest(new BuyOneRouletteRequest(rouletteId, xopId, isPayAlternative), null, true, callback);
    }

    protected override void receiveServerResponseCallBack(BuyOneRouletteResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            PlayerData playerData = DataManager.Instance.GetPlayerData;
            // The inner table is created on the first spin of this roulette, so the indexer below
            // finds its key.
            if (!playerData.rouletteDictionary.ContainsKey(rouletteId))
            {
                playerData.rouletteDictionary.Add(rouletteId, new Dictionary<int, RouletteDBEntity>());
            }
            // The keys are the ids stored at construction, not values read from the response; an
            // existing entry is overwritten.
            playerData.rouletteDictionary[rouletteId][xopId] = response.updateRouletteData;
            new DeleteItemGOP(response.costItem.itemId, response.costItem.quantity, true).execute(playerData);
            new GainItemGOP(response.gainitem).execute(playerData);
        }
        // The base handler runs after the local data is updated, whether or not the spin
        // succeeded.
        base.receiveServerResponseCallBack(response);
    }
}
