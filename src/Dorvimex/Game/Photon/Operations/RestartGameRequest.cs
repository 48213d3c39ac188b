/*
 * Requests OperationCode.RestartGame under the "NoConstraint" constraint name, with no payload of
 * its own beyond pageList.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class RestartGameRequest : RequestBase
    { 
        /// <summary>
        /// The int argument is neither read nor stored; it gives callers a public constructor that
        /// is distinct from the private parameterless one.
        /// </summary>
        public RestartGameRequest(int dummy)
        {
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override byte Code
        {
            get { return (byte) OperationCode.RestartGame; }
        }


        override public RequestBase CreateInstanceFromString(string str)
        {
            var result = new RestartGameRequest();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<RestartGameRequest>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<RestartGameRequest>(str);
            // pageList is the only field copied, so a decoded request differs from a blank one
            // only in that list.
            if (operation != null)
            {
                pageList = operation.pageList;
            }
        }

        private RestartGameRequest()
        {
        }

        /// <summary>
        /// Tag 1 is on the private backing field, which the overriding pageList property exposes
        /// through the RequestBase member.
        /// </summary>
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        public override List<DorvimexTuple<string, System.DateTime>> pageList { get { return _pageList; } set { _pageList = value; } }
    }
}
