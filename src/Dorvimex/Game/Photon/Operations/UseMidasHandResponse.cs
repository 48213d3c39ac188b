/*
 * Holds the reply to a Midas-hand use: a result code, a priceItem and a gainItem, each an
 * ItemDBEntity, as a protobuf-net contract with Code 24. Serialize encodes the whole object
 * through OperationBase. CreateInstanceFromString builds a blank instance through the private
 * constructor and fills it with Deserialize, which copies the fields over from a separately
 * decoded object.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using UnityEngine;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class UseMidasHandResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        /// <summary>
        /// Starts as a new ItemDBEntity, so a blank instance has a non-null item. The public
        /// constructor replaces it with the caller's object, which may be null.
        /// </summary>
        [ProtoMember(20)]
        public ItemDBEntity priceItem = new ItemDBEntity();

        /// <summary>
        /// Starts as a new object, as priceItem does, and is overwritten by the public constructor
        /// with whatever the caller passes.
        /// </summary>
        [ProtoMember(30)]
        public ItemDBEntity gainItem = new ItemDBEntity();

        private UseMidasHandResponse()
        {
        }

        /// <summary>
        /// Keeps both items by reference. Nothing here checks that they differ or that either is
        /// non-null.
        /// </summary>
        public UseMidasHandResponse(
            GameOPResultCode resultCode,
            ItemDBEntity priceItem,
            ItemDBEntity gainItem
          )
        {
            this.resultCode = resultCode;
            this.priceItem = priceItem;
            this.gainItem = gainItem;
        }

        public override byte Code
        {
            get
            {
                return 24;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            UseMidasHandResponse midasHandResponse = new UseMidasHandResponse();
            midasHandResponse.Deserialize(str);
            return midasHandResponse;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<UseMidasHandResponse>(this);
        }

        public override void Deserialize(string str)
        {
            // A null decode result returns early. A blank instance then keeps its default
            // resultCode and two default items.
            UseMidasHandResponse midasHandResponse = OperationBase.Deserialize<UseMidasHandResponse>(str);
            if (midasHandResponse == null)
                return;
            resultCode = midasHandResponse.resultCode;
            priceItem = midasHandResponse.priceItem;
            // Adopts the decoded item objects themselves rather than copying their contents.
            gainItem = midasHandResponse.gainItem;
        }
    }
}
