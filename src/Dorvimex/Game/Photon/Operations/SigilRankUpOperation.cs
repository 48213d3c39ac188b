/*
 * Ranks up one sigil, named by key, under the SigilRankUp op code and the SigilSystem constraint.
 * The response returns the result code and the sigil entity. Both types serialize through
 * OperationBase. CreateInstanceFromString decodes into an instance made by the private
 * constructor, and Deserialize copies the decoded fields over only when decoding yields an object.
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
    public class SigilRankUpRequest : RequestBase
    {    
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        /// <summary>
        /// The key is the only payload besides the page list.
        /// </summary>
        [ProtoMember(10)] public int sigilKey;

        private SigilRankUpRequest() { }

        public SigilRankUpRequest(int sigilKey)
        {
            this.sigilKey = sigilKey;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.SigilRankUp; }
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

        public override RequestBase CreateInstanceFromString(string str)
        {
            SigilRankUpRequest t = new SigilRankUpRequest();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<SigilRankUpRequest>(this);
        }

        public override void Deserialize(string str)
        {
            SigilRankUpRequest t = OperationBase.Deserialize<SigilRankUpRequest>(str);
            if (t != null)
            {
			sigilKey = t.sigilKey;
			pageList = t.pageList;
            }
        }
        
    }
}

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SigilRankUpResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode result;
        /// <summary>
        /// Has no initializer, so sigil is null on a private-constructed response whose decode
        /// returned null. The list fields in GenerateRandomSigilResponse and SigilSellResponse
        /// start empty instead.
        /// </summary>
        [ProtoMember(20)] public SigilDBEntity sigil;

        private SigilRankUpResponse() { }

        public SigilRankUpResponse(GameOPResultCode result, SigilDBEntity sigil)
        {
            this.result = result;
            this.sigil = sigil;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.SigilRankUp; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            SigilRankUpResponse t = new SigilRankUpResponse();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<SigilRankUpResponse>(this);
        }

        public override void Deserialize(string str)
        {
            SigilRankUpResponse t = OperationBase.Deserialize<SigilRankUpResponse>(str);
            if (t != null)
            {
                // result and sigil are replaced together, so after a non-null decode both reflect
                // the decoded response.
                result = t.result;
			sigil = t.sigil;
            }
        }
        
    }
}
