/*
 * Equips a sigil, named by its integer key, on a hero under the SigilEquip op code and the
 * SigilSystem constraint, and returns a result code. Each type writes itself out with
 * OperationBase.Serialize and is read back by CreateInstanceFromString. That method decodes into a
 * fresh private-constructed instance and copies the decoded fields across only when the decode is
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
    public class SigilEquipRequest : RequestBase
    {    
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        [ProtoMember(10)] public int heroId;
        /// <summary>
        /// An int key, like SigilRankUpRequest.sigilKey and the entries of
        /// SigilSellRequest.sigilKeyList.
        /// </summary>
        [ProtoMember(20)] public int sigilKey;

        private SigilEquipRequest() { }

        public SigilEquipRequest(int heroId, int sigilKey)
        {
            this.heroId = heroId;
            this.sigilKey = sigilKey;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.SigilEquip; }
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
            SigilEquipRequest t = new SigilEquipRequest();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<SigilEquipRequest>(this);
        }

        public override void Deserialize(string str)
        {
            SigilEquipRequest t = OperationBase.Deserialize<SigilEquipRequest>(str);
            // On a null decode, heroId and sigilKey keep their current values and the page list
            // stays as it was.
            if (t != null)
            {
			heroId = t.heroId;
			sigilKey = t.sigilKey;
			pageList = t.pageList;
            }
        }
        
    }
}

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SigilEquipResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode result;

        private SigilEquipResponse() { }

        public SigilEquipResponse(GameOPResultCode result)
        {
            this.result = result;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.SigilEquip; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            SigilEquipResponse t = new SigilEquipResponse();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<SigilEquipResponse>(this);
        }

        /// <summary>
        /// Only result is carried back; this response holds no sigil data.
        /// </summary>
        public override void Deserialize(string str)
        {
            SigilEquipResponse t = OperationBase.Deserialize<SigilEquipResponse>(str);
            if (t != null)
            {
                result = t.result;
            }
        }
        
    }
}
