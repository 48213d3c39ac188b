/*
 * Sends a count under OperationCode.UseMidasHand plus pageList. It is the only request here whose
 * constraint name is "MidasHand".
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class UseMidasHandRequest : RequestBase
    {
        public UseMidasHandRequest(int count)
        {
            // count is stored without range checks, so zero or negative values travel as given.
            this.count = count;
        }

        public override string levelConstraintName
        {
            // The name comes from SubSystemType.MidasHand.ToString(), which is the text
            // "MidasHand".
            get { return SubSystemType.MidasHand.ToString(); }
        }

        public override byte Code
        {
            get { return (byte) OperationCode.UseMidasHand; }
        }

        override public RequestBase CreateInstanceFromString(string str)
        {
            var result = new UseMidasHandRequest();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<UseMidasHandRequest>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<UseMidasHandRequest>(str);
            // On a null decode, count keeps its value (0 for a fresh instance) and pageList stays
            // empty.
            if (operation != null)
            {
                count = operation.count;
                pageList = operation.pageList;
            }
        }

        private UseMidasHandRequest()
        {
        }

        /// <summary>
        /// Tag 10; pageList uses tag 1.
        /// </summary>
        [ProtoMember(10)] public int count;
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        public override List<DorvimexTuple<string, System.DateTime>> pageList { get { return _pageList; } set { _pageList = value; } }
    }
}
