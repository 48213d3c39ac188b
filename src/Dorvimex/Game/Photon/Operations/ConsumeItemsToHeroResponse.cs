/*
 * Carries the outcome of consuming items on a hero as Code 15: an overall result under tag 10 and
 * a result for each entry under tag 20. Each entry's key pairs an item entity with an int. The
 * object is written through OperationBase.Serialize and rebuilt by CreateInstanceFromString, which
 * runs Deserialize on an empty instance. Because result defaults to Success, an instance whose
 * deserialization came back null reads as successful with an empty map.
 */
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ConsumeItemsToHeroResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result = GameOPResultCode.Success;

        /// <summary>
        /// The keys are KeyValuePair structs, so a lookup matches only when both the int and the
        /// item entity compare equal under ItemDBEntity's own equality.
        /// </summary>
        [ProtoMember(20)]
        public Dictionary<KeyValuePair<ItemDBEntity, int>, GameOPResultCode> itemToHeroResult =
            new Dictionary<KeyValuePair<ItemDBEntity, int>, GameOPResultCode>();

        private ConsumeItemsToHeroResponse() { }

        public ConsumeItemsToHeroResponse(GameOPResultCode result,
            Dictionary<KeyValuePair<ItemDBEntity, int>, GameOPResultCode> itemToHeroResult)
        {
            this.result = result;
            // The caller's dictionary is stored by reference, so changes the caller makes
            // afterwards show up in this response.
            this.itemToHeroResult = itemToHeroResult;
        }

        public override byte Code
        {
            get { return 15; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var ret = new ConsumeItemsToHeroResponse();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<ConsumeItemsToHeroResponse>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<ConsumeItemsToHeroResponse>(str);

            // Returning early keeps both fields as they were, which for a fresh instance is
            // Success and an empty dictionary.
            if (tmp == null)
                return;

            result = tmp.result;
            itemToHeroResult = tmp.itemToHeroResult;
        }
    }
}
