/*
 * Asks for mail under OperationCode.GetMailData, passing a DateTime cut-off and pageList. Unlike
 * most requests here, its levelConstraintName is "MailBox", a name it shares only with
 * ReadMailDataRequest.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetMailDataRequest : RequestBase
    {
        public GetMailDataRequest(DateTime dateTimeMailsAfter)
        {
            this.dateTimeMailsAfter = dateTimeMailsAfter;
        }

        public override string levelConstraintName
        {
            // The string is the enum member name produced by ToString, so renaming
            // SubSystemType.MailBox changes what the base class receives.
            get { return SubSystemType.MailBox.ToString(); }
        }

        public override byte Code
        {
            get { return (byte) OperationCode.GetMailData; }
        }


        override public RequestBase CreateInstanceFromString(string str)
        {
            var result = new GetMailDataRequest();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<GetMailDataRequest>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<GetMailDataRequest>(str);
            // If decoding does not produce an object, the cut-off and pageList stay unchanged.
            if (operation != null)
            {
                dateTimeMailsAfter = operation.dateTimeMailsAfter;
                pageList = operation.pageList;
            }
        }

        private GetMailDataRequest()
        {
        }

        /// <summary>
        /// default(DateTime) is DateTime.MinValue, so a blank instance carries the earliest
        /// representable time. The timestamp is stored as given, with no Kind conversion here.
        /// </summary>
        [ProtoMember(10)] public DateTime dateTimeMailsAfter = default(DateTime);
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        public override List<DorvimexTuple<string, System.DateTime>> pageList { get { return _pageList; } set { _pageList = value; } }
    }
}
