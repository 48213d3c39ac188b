/*
 * Defines a test round trip under the GameOPCode.Test code. The request carries one integer and
 * the page list, and the response returns a result code. As with the other operations, each type
 * serializes itself through OperationBase. CreateInstanceFromString decodes into a fresh instance
 * made by the private constructor, copying fields across only when decoding returns a non-null
 * object.
 */
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ServerOPTestRequest : RequestBase
    {    
        /// <summary>
        /// Tag 1 is used for the page list in every request in this namespace, with payload fields
        /// starting at tag 10.
        /// </summary>
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        [ProtoMember(10)] public int value;

        private ServerOPTestRequest() { }

        public ServerOPTestRequest(int value)
        {
            this.value = value;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.Test; }
        }

        /// <summary>
        /// Returns the NoConstraint name, so this request names no subsystem constraint.
        /// </summary>
        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            ServerOPTestRequest t = new ServerOPTestRequest();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<ServerOPTestRequest>(this);
        }

        public override void Deserialize(string str)
        {
            ServerOPTestRequest t = OperationBase.Deserialize<ServerOPTestRequest>(str);
            // When the decode returns null, value stays 0 and the page list stays empty.
            if (t != null)
            {
			value = t.value;
			pageList = t.pageList;
            }
        }
        
    }
}

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ServerOPTestResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode resultCode;

        private ServerOPTestResponse() { }

        public ServerOPTestResponse(GameOPResultCode resultCode)
        {
            this.resultCode = resultCode;
        }

        public override byte Code
        {
            // Shares the Test code with ServerOPTestRequest.
            get { return (byte)GameOPCode.Test; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            ServerOPTestResponse t = new ServerOPTestResponse();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<ServerOPTestResponse>(this);
        }

        public override void Deserialize(string str)
        {
            ServerOPTestResponse t = OperationBase.Deserialize<ServerOPTestResponse>(str);
            if (t != null)
            {
                resultCode = t.resultCode;
            }
        }
        
    }
}
