/*
 * Asks the server to disassemble a sigil identified by a hero id and a position string, under the
 * SigilDisassemble op code and the SigilSystem constraint, with only a result code coming back.
 * Requests and responses become strings through OperationBase.Serialize. CreateInstanceFromString
 * creates an empty instance through the private constructor, and Deserialize overwrites its fields
 * from the decoded copy.
 */
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SigilDisassembleRequest : RequestBase
    {    
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        [ProtoMember(10)] public int heroId;
        /// <summary>
        /// Starts empty, so a private-constructed request never holds a null position. The public
        /// constructor stores any value, including null.
        /// </summary>
        [ProtoMember(20)] public string position = string.Empty;

        private SigilDisassembleRequest() { }

        public SigilDisassembleRequest(int heroId, string position)
        {
            this.heroId = heroId;
            this.position = position;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.SigilDisassemble; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.SigilSystem.ToString(); }
        }

        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        /// <summary>
        /// Returns an instance even when decoding returns null; in that case heroId is 0 and
        /// position is empty.
        /// </summary>
        public override RequestBase CreateInstanceFromString(string str)
        {
            SigilDisassembleRequest t = new SigilDisassembleRequest();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<SigilDisassembleRequest>(this);
        }

        public override void Deserialize(string str)
        {
            SigilDisassembleRequest t = OperationBase.Deserialize<SigilDisassembleRequest>(str);
            // All three fields are replaced at once, and only on a non-null decode.
            if (t != null)
            {
			heroId = t.heroId;
			position = t.position;
			pageList = t.pageList;
            }
        }
        
    }
}

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SigilDisassembleResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode result;

        private SigilDisassembleResponse() { }

        public SigilDisassembleResponse(GameOPResultCode result)
        {
            this.result = result;
        }

        /// <summary>
        /// Same op code as SigilDisassembleRequest.
        /// </summary>
        public override byte Code
        {
            get { return (byte)GameOPCode.SigilDisassemble; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            SigilDisassembleResponse t = new SigilDisassembleResponse();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<SigilDisassembleResponse>(this);
        }

        public override void Deserialize(string str)
        {
            SigilDisassembleResponse t = OperationBase.Deserialize<SigilDisassembleResponse>(str);
            if (t != null)
            {
                result = t.result;
            }
        }
        
    }
}
