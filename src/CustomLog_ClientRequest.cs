/*
 * Sends a custom log entry to the server, gated per operation name and tag by DataManager; a
 * failed response triggers a full data reload.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

public class CustomLog_ClientRequest : ClientRequestBaseClass<CustomLogResponse>
{
    string opName = string.Empty;
    string mainTag = string.Empty;
    Dictionary<string, string> logTable = new Dictionary<string, string>();

    public CustomLog_ClientRequest(string opName, string mainTag, Dictionary<string, string> logTable)
    {
        this.opName = opName;
        this.mainTag = mainTag;
        this.logTable = logTable;
    }

    public void doGopSendRequest()
    {
        if (DataManager.Instance.IsAbleToLog(opName, mainTag))
        {
            // The log time is recorded before sending, whatever the server later answers.
            DataManager.Instance.UpdateLogEventTime(opName, mainTag);

            var request = new CustomLogRequest(opName, mainTag, logTable);
            sendRequest(request);
        }
    }

    protected override void receiveServerResponseCallBack(CustomLogResponse response)
    {
        if (!response.resultCode.IsGeneralSuccsess())
        {
            handleResponseError();
        }
    }
}
