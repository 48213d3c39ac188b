/*
 * Defines the message pair for operation code 118: the request asks for a rank-up on an awakening
 * tier of a hero, and the response returns a result code and the hero id. The request and response
 * mirror the level-up pair field for field and differ only in Code and class names. The two pairs
 * keep separate tag layouts that happen to match, so a change to one is not carried to the other.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using System;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract()]
    public class AwakenEquipRankUpRequest : RequestBase
    {
        /// <summary>
        /// The page list sits at tag 1, below the payload tags 10 and 20.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        /// <summary>
        /// 장착할 영웅의 고유 아이디.
        /// </summary>
        [ProtoMember(10)]
        public int heroId;

        /// <summary>
        /// 각성의 단계. 1 ~ 3.
        /// </summary>
        [ProtoMember(20)]
        public int tier;

        private AwakenEquipRankUpRequest()
        {
        }

        /// <summary>
        /// Arguments map straight onto tags 10 and 20.
        /// </summary>
        public AwakenEquipRankUpRequest(int heroId, int tier)
        {
        	this.heroId = heroId;
        	this.tier = tier;
        }

        public override byte Code
        {
            // Differs from the level-up pair's 117, while the field layouts of the two pairs are
            // identical.
            get { return 118; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString();}
        }

        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var result = new AwakenEquipRankUpRequest();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<AwakenEquipRankUpRequest>(str);
            if (result != null)
            {
                // Copies heroId, tier and pageList. A field added to the class but not copied here
                // would be lost when the request is built from a string.
                heroId = result.heroId;
                tier = result.tier;
                pageList = result.pageList;
            }
        }
    }
    
    [ProtoContract()]
    public class AwakenEquipRankUpResponse : ResponseBase
    {
        /// <summary>
        /// Defaults to Success until the constructor or Deserialize sets it.
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode result = GameOPResultCode.Success;

        [ProtoMember(20)]
        public int heroId;

        private AwakenEquipRankUpResponse()
        {
        }

        public AwakenEquipRankUpResponse(GameOPResultCode result, int heroId)
        {
        	this.result = result;
        	this.heroId = heroId;
        }

        public override byte Code
        {
            get { return 118; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var result = new AwakenEquipRankUpResponse();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<AwakenEquipRankUpResponse>(str);
            if (result != null)
            {
                // The local result shadows the field, which is why both assignments use the this.
                // qualifier.
                this.result = result.result;
                this.heroId = result.heroId;
            }
        }
    }
}
