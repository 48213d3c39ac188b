/*
 * Returns mail for GetMailData in three parts: mail keyed by int in a SortedDictionary, a list of
 * int keys in deleteMailList, and a list of ItemDBEntity. The constructor stores the caller's
 * collections as they are, and Deserialize swaps in the decoded ones.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetMailDataResponse : ResponseBase
    {
        public GetMailDataResponse(
            SortedDictionary<int, MailDBEntity> mailList,
            List<int> deleteMailList,
            List<ItemDBEntity> itemList
        )
        {
            this.mailList = mailList;
            this.deleteMailList = deleteMailList;
            this.itemList = itemList;
        }

        public override byte Code
        {
            get { return (byte) OperationCode.GetMailData; }
        }

        override public ResponseBase CreateInstanceFromString(string str)
        {
            var result = new GetMailDataResponse();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<GetMailDataResponse>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<GetMailDataResponse>(str);
            // All three collections are replaced by reference from the decoded object; a null
            // decode leaves them untouched.
            if (operation != null)
            {
                mailList = operation.mailList;
                deleteMailList = operation.deleteMailList;
                itemList = operation.itemList;
            }
        }

        private GetMailDataResponse()
        {
        }

        /// <summary>
        /// SortedDictionary keeps entries in ascending int key order, so a mailList with keys 7, 3
        /// and 12 iterates as 3, 7, 12.
        /// </summary>
        [ProtoMember(10)] public SortedDictionary<int, MailDBEntity> mailList = new SortedDictionary<int, MailDBEntity>();
        [ProtoMember(15)] public List<int> deleteMailList = new List<int>();
        [ProtoMember(20)] public List<ItemDBEntity> itemList = new List<ItemDBEntity>();
    }
}
