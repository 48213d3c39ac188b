/*
 * Sends an email string under OperationCode.GetLegacyCode along with pageList, and
 * GetLegacyCodeResponse carries the answer under the same code. The public constructor builds it
 * for sending, and CreateInstanceFromString rebuilds it on receipt.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetLegacyCodeRequest : RequestBase
    {
        public GetLegacyCodeRequest(string email)
        {
            this.email = email;
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override byte Code
        {
            get { return (byte) OperationCode.GetLegacyCode; }
        }

        override public RequestBase CreateInstanceFromString(string str)
        {
            var result = new GetLegacyCodeRequest();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<GetLegacyCodeRequest>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<GetLegacyCodeRequest>(str);
            // A null decode keeps email at its prior value, which for a fresh instance is
            // string.Empty rather than null.
            if (operation != null)
            {
                email = operation.email;
                pageList = operation.pageList;
            }
        }

        private GetLegacyCodeRequest()
        {
        }

        [ProtoMember(10)] public string email = string.Empty;
        /// <summary>
        /// pageList uses tag 1 and is reached through the overriding pageList property, so
        /// assigning that property replaces the list object itself.
        /// </summary>
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        public override List<DorvimexTuple<string, System.DateTime>> pageList { get { return _pageList; } set { _pageList = value; } }
    }
}
