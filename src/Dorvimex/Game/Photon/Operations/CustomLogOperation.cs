/*
 * Ships a free-form log entry under the CustomLog op code: an operation name, a main tag and a
 * string-to-string table of values, answered by a bare result code. Serialization and parsing
 * follow the same path as the other operations. OperationBase.Serialize produces the string, and
 * CreateInstanceFromString creates an empty instance whose Deserialize copies the decoded fields
 * back.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class CustomLogRequest : RequestBase
    {    
        [ProtoMember(1)] private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
        /// <summary>
        /// The strings default to empty and the table to an empty dictionary, so an instance built
        /// by the private constructor has no null members. The public constructor stores whatever
        /// it is given, including null.
        /// </summary>
        [ProtoMember(10)] public string opName = string.Empty;
        [ProtoMember(20)] public string mainTag = string.Empty;
        [ProtoMember(30)] public Dictionary<string, string> logTable = new Dictionary<string, string>();

        private CustomLogRequest() { }

        public CustomLogRequest(string opName, string mainTag, Dictionary<string, string> logTable)
        {
            this.opName = opName;
            this.mainTag = mainTag;
            this.logTable = logTable;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.CustomLog; }
        }
        
        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }
        
        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            CustomLogRequest t = new CustomLogRequest();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<CustomLogRequest>(this);
        }

        public override void Deserialize(string str)
        {
            CustomLogRequest t = OperationBase.Deserialize<CustomLogRequest>(str);
            if (t != null)
            {
			opName = t.opName;
			mainTag = t.mainTag;
			// The decoded dictionary is taken by reference rather than merged, so the entries
			// already in logTable are replaced as a whole.
			logTable = t.logTable;
			pageList = t.pageList;
            }
        }
        
    }
}

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class CustomLogResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode resultCode;

        private CustomLogResponse() { }

        public CustomLogResponse(GameOPResultCode resultCode)
        {
            this.resultCode = resultCode;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.CustomLog; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            CustomLogResponse t = new CustomLogResponse();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<CustomLogResponse>(this);
        }

        public override void Deserialize(string str)
        {
            // A null decode leaves resultCode at its default.
            CustomLogResponse t = OperationBase.Deserialize<CustomLogResponse>(str);
            if (t != null)
            {
                resultCode = t.resultCode;
            }
        }
        
    }
}
