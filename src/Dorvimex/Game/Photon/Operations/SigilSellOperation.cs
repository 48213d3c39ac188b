/*
 * Sells a list of sigils, given by key, under the SigilSell op code and the SigilSystem
 * constraint; the response returns a result code and the items gained. Each type serializes
 * through OperationBase.Serialize. CreateInstanceFromString decodes into an instance created by
 * the private constructor, with Deserialize copying fields from the decoded object when it is
 * non-null.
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
    public class SigilSellRequest : RequestBase
    {    
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        /// <summary>
        /// Starts empty. The public constructor stores the caller's list reference, so later
        /// changes to that list show up in the request.
        /// </summary>
        [ProtoMember(10)] public List<int> sigilKeyList = new List<int>();

        private SigilSellRequest() { }

        public SigilSellRequest(List<int> sigilKeyList)
        {
            this.sigilKeyList = sigilKeyList;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.SigilSell; }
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
            SigilSellRequest t = new SigilSellRequest();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<SigilSellRequest>(this);
        }

        public override void Deserialize(string str)
        {
            SigilSellRequest t = OperationBase.Deserialize<SigilSellRequest>(str);
            // The decoded list replaces sigilKeyList as a whole, so keys already present are
            // discarded, not merged.
            if (t != null)
            {
			sigilKeyList = t.sigilKeyList;
			pageList = t.pageList;
            }
        }
        
    }
}

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SigilSellResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode result;
        /// <summary>
        /// Starts empty on a private-constructed response. After a non-null decode it holds the
        /// decoded list instance.
        /// </summary>
        [ProtoMember(20)] public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();

        private SigilSellResponse() { }

        public SigilSellResponse(GameOPResultCode result, List<ItemDBEntity> gainItems)
        {
            this.result = result;
            this.gainItems = gainItems;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.SigilSell; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            SigilSellResponse t = new SigilSellResponse();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<SigilSellResponse>(this);
        }

        public override void Deserialize(string str)
        {
            SigilSellResponse t = OperationBase.Deserialize<SigilSellResponse>(str);
            if (t != null)
            {
                result = t.result;
			gainItems = t.gainItems;
            }
        }
        
    }
}
