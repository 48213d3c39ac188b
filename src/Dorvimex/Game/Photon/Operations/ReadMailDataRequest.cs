/*
 * Sends a list of int mail keys under OperationCode.ReadMailData, together with pageList, and
 * reports the "MailBox" constraint name. ReadMailDataResponse answers with a result code and the
 * gained items.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ReadMailDataRequest : RequestBase
    {
        /// <summary>
        /// Keeps the caller's list object itself, so changes made to that list before Serialize
        /// show up in the payload.
        /// </summary>
        public ReadMailDataRequest(List<int> mailKey)
        {
            this.mailKey = mailKey;
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.MailBox.ToString(); }
        }

        public override byte Code
        {
            get { return (byte) OperationCode.ReadMailData; }
        }


        override public RequestBase CreateInstanceFromString(string str)
        {
            var result = new ReadMailDataRequest();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<ReadMailDataRequest>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<ReadMailDataRequest>(str);
            // mailKey and pageList are replaced only when decoding returns an object.
            if (operation != null)
            {
                mailKey = operation.mailKey;
                pageList = operation.pageList;
            }
        }

        private ReadMailDataRequest()
        {
        }

        /// <summary>
        /// Duplicate or empty key lists are passed through as given; nothing here checks them.
        /// </summary>
        [ProtoMember(10)] public List<int> mailKey = new List<int>();
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        public override List<DorvimexTuple<string, System.DateTime>> pageList { get { return _pageList; } set { _pageList = value; } }
    }
}
