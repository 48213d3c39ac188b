/*
 * Returns the outcome of GetLegacyCode as a GameOPResultCode plus a legacyCode string, encoded and
 * restored the same way as the request.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetLegacyCodeResponse : ResponseBase
    {
        public GetLegacyCodeResponse(GameOPResultCode resultCode, string legacyCode)
        {
            this.resultCode = resultCode;
            this.legacyCode = legacyCode;
        }

        public override byte Code
        {
            get { return (byte) OperationCode.GetLegacyCode; }
        }

        override public ResponseBase CreateInstanceFromString(string str)
        {
            var result = new GetLegacyCodeResponse();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<GetLegacyCodeResponse>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<GetLegacyCodeResponse>(str);
            // Both fields are taken from the decoded object together; if decoding returns null,
            // neither changes.
            if (operation != null)
            {
                resultCode = operation.resultCode;
                legacyCode = operation.legacyCode;
            }
        }

        private GetLegacyCodeResponse()
        {
        }

        [ProtoMember(10)] public GameOPResultCode resultCode;
        /// <summary>
        /// Defaults to string.Empty, so a blank instance reports an empty code rather than null;
        /// the constructor can still store null if given it.
        /// </summary>
        [ProtoMember(20)] public string legacyCode = string.Empty;
    }
}
