/*
 * Defines the message pair for operation code 130: the request names a hero, an enchant id and
 * whether to apply, and the response returns a result code and an isKeep flag.
 * CreateInstanceFromString goes through the private constructor and then Deserialize. Deserialize
 * copies decoded fields onto this instance only when decoding returns a non-null object.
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
    public class ConfirmEnchantRequest : RequestBase
    {
        /// <summary>
        /// Tag 1 page list, kept apart from the payload tags 10, 20 and 30.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        /// <summary>
        /// 장착할 영웅의 고유 아이디.
        /// </summary>
        [ProtoMember(10)]
        public int heroId;

        [ProtoMember(20)]
        public int enchantId;

        /// <summary>
        /// 적용 여부.
        /// </summary>
        [ProtoMember(30)]
        public bool isApply;

        private ConfirmEnchantRequest()
        {
        }

        /// <summary>
        /// The arguments map in order onto tags 10, 20 and 30.
        /// </summary>
        public ConfirmEnchantRequest(int heroId, int enchantId, bool isApply)
        {
        	this.heroId = heroId;
        	this.enchantId = enchantId;
        	this.isApply = isApply;
        }

        public override byte Code
        {
            get { return 130; }
        }

        public override string levelConstraintName
        {
            // Returns "NoConstraint" as the constraint key.
            get { return SubSystemType.NoConstraint.ToString();}
        }

        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var result = new ConfirmEnchantRequest();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<ConfirmEnchantRequest>(str);
            if (result != null)
            {
                heroId = result.heroId;
                enchantId = result.enchantId;
                // isApply is a bool, so when tag 30 is absent the decoded value is false, the same
                // as an explicit false.
                isApply = result.isApply;
                pageList = result.pageList;
            }
        }
    }
    
    [ProtoContract()]
    public class ConfirmEnchantResponse : ResponseBase
    {
        /// <summary>
        /// Starts at Success, so an instance from the private constructor reports Success until
        /// Deserialize copies the decoded value.
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode result = GameOPResultCode.Success;

        /// <summary>
        /// isKeep has no initializer, so it stays false until the constructor or Deserialize sets
        /// it.
        /// </summary>
        [ProtoMember(20)]
        public bool isKeep;

        private ConfirmEnchantResponse()
        {
        }

        public ConfirmEnchantResponse(GameOPResultCode result, bool isKeep)
        {
        	this.result = result;
        	this.isKeep = isKeep;
        }

        public override byte Code
        {
            get { return 130; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var result = new ConfirmEnchantResponse();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<ConfirmEnchantResponse>(str);
            if (result != null)
            {
                // The this. qualifier is needed because the local result hides the field of the
                // same name, whereas isKeep is unambiguous.
                this.result = result.result;
                isKeep = result.isKeep;
            }
        }
    }
}
