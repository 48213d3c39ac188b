/*
 * Sends a member pair and a list of extra strings to the server in one request, passing no action
 * list and the caller's callback to the base send call. No local check runs before sending. The
 * response override checks the result but makes no local change and does not call the base
 * handler.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class ParseMemeberClientRequest : ClientRequestBaseClass<ParseMemeberResponse> 
{
	#region members
	private MemberDBEntity memberFrom;
	private MemberDBEntity memberTo;
	private System.Collections.Generic.List<string> additionalInfo;
	private System.Action<ParseMemeberResponse> callback;
	#endregion

	public ParseMemeberClientRequest(MemberDBEntity memberFrom, MemberDBEntity memberTo,System.Collections.Generic.List<string> additionalInfo,System.Action<ParseMemeberResponse> callback)
	{
		this.memberFrom = memberFrom;
		this.memberTo = memberTo;
		this.additionalInfo = additionalInfo;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		ParseMemeberRequest parseMemeberRequest = new ParseMemeberRequest (memberFrom,memberTo,additionalInfo);
		sendRequest(parseMemeberRequest,null,true,callback);
    }

	protected override void receiveServerResponseCallBack(ParseMemeberResponse response)
	{
		if(response.result.IsGeneralSuccsess())
		{
		}
	}
}
