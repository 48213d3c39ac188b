/*
 * Claims the chapter bonuses of one chapter. The request is sent with a loading page; on a
 * successful response each returned bonus record is stored in the player's chapter bonus table and
 * each returned item is granted through GainItemGOP. A failed result changes nothing locally and
 * shows nothing, though the caller's callback still gets the response.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
public class ObtainChapterBonusInOneChapter_ClientRequest: ClientRequestBaseClass<ObtainChapterBonusInOneChapterResponse>
{
    string chapterId;
    private Action<ObtainChapterBonusInOneChapterResponse> callback;

    public ObtainChapterBonusInOneChapter_ClientRequest(string chapterId, Action<ObtainChapterBonusInOneChapterResponse> callback)
    {
        this.chapterId = chapterId;
        this.callback = callback;
    }

    public void DoGOP_SendRequest()
    {
        // Request
        var request = new ObtainChapterBonusInOneChapterRequest(chapterId);
        sendRequest(request, null,true, callback);
    }

    protected override void receiveServerResponseCallBack(ObtainChapterBonusInOneChapterResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            // update playerdata
            foreach(var bonusRecord in response.allBonusRecordInThisTime)
            {
                // The table is nested by xopId, then by chapterBonusId; an inner dictionary is
                // created the first time an xopId appears.
                if (!DataManager.Instance.GetPlayerData.chapterBonusTable.ContainsKey(bonusRecord.xopId))
                {
                    DataManager.Instance.GetPlayerData.chapterBonusTable.Add(bonusRecord.xopId, new Dictionary<int, ChapterBonusAqurieDBEntity>() { });
                }

                if (!DataManager.Instance.GetPlayerData.chapterBonusTable[bonusRecord.xopId].ContainsKey(bonusRecord.chapterBonusId))
                {
                    // A record whose chapterBonusId is already present replaces the stored one, so
                    // a bonus returned again ends with the newest record.
                    DataManager.Instance.GetPlayerData.chapterBonusTable[bonusRecord.xopId].Add(bonusRecord.chapterBonusId, bonusRecord);
                }
                else
                {
                    DataManager.Instance.GetPlayerData.chapterBonusTable[bonusRecord.xopId][bonusRecord.chapterBonusId] = bonusRecord;
                }
            }

            foreach(var item in response.itemList)
            {
                GainItemGOP gop = new GainItemGOP(item);
                gop.execute(DataManager.Instance.GetPlayerData);
            }

            base.receiveServerResponseCallBack(response);

        }

    }
}
