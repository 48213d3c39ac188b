/*
 * Defines the message pair for operation code 117: the request sends a hero id and an awakening
 * tier, and the response returns a result code plus the hero id. Fields carry protobuf-net tags,
 * and the request and response share one Code. Deserialize decodes into a temporary instance and
 * copies fields only when that instance is non-null.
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
    public class AwakenEquipLevelUpRequest : RequestBase
    {
        /// <summary>
        /// Tag 1 holds the page list, and the payload fields use tags 10 and 20, so the page list
        /// and the payload never share a number.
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

        /// <summary>
        /// CreateInstanceFromString uses this constructor to get an empty instance before decoding
        /// into it.
        /// </summary>
        private AwakenEquipLevelUpRequest()
        {
        }

        public AwakenEquipLevelUpRequest(int heroId, int tier)
        {
        	this.heroId = heroId;
        	this.tier = tier;
        }

        public override byte Code
        {
            get { return 117; }
        }

        public override string levelConstraintName
        {
            // Returns the enum member's name, "NoConstraint", as the constraint key.
            get { return SubSystemType.NoConstraint.ToString();}
        }

        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var result = new AwakenEquipLevelUpRequest();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<AwakenEquipLevelUpRequest>(str);
            if (result != null)
            {
                heroId = result.heroId;
                tier = result.tier;
                pageList = result.pageList;
            }
        }
    }
    
    [ProtoContract()]
    public class AwakenEquipLevelUpResponse : ResponseBase
    {
        /// <summary>
        /// Starts as Success, so a response built without the two-argument constructor reports
        /// Success until Deserialize overwrites it.
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode result = GameOPResultCode.Success;

        [ProtoMember(20)]
        public int heroId;

        private AwakenEquipLevelUpResponse()
        {
        }

        public AwakenEquipLevelUpResponse(GameOPResultCode result, int heroId)
        {
        	this.result = result;
        	this.heroId = heroId;
        }

        public override byte Code
        {
            get { return 117; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var result = new AwakenEquipLevelUpResponse();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<AwakenEquipLevelUpResponse>(str);
            if (result != null)
            {
                // The local named result hides the field, so the this. qualifier is what makes the
                // assignment reach the field rather than the local.
                this.result = result.result;
                this.heroId = result.heroId;
            }
        }
    }
}
