/*
 * Holds the server's reply to a player-list request: a result code, the list type echoed back, a
 * list of PlayerPartialData and a dictionary from PlayerPartialData to a HeroDBEntity. Code 58
 * pairs it with GetPlayerListRequest. Neither collection has an initializer, so each one is null
 * until the public constructor or Deserialize assigns it. Readers therefore need a null check
 * before they walk either collection.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetPlayerListResponse : ResponseBase
    {
        /// <summary>
        /// resultCode uses tag 5, below the other tags. Only the tag numbers, not the order of
        /// declarations, matter on the wire.
        /// </summary>
        [ProtoMember(5)]
        public GameOPResultCode resultCode;
        [ProtoMember(10)]
        public GetPlayerListType getPlayerListType;
        [ProtoMember(20)]
        public List<PlayerPartialData> playerList;
        /// <summary>
        /// Keys are PlayerPartialData objects, so Dictionary lookups rely on that type's Equals and
        /// GetHashCode. A lookup with a different instance finds an entry only if those methods
        /// treat the two as equal.
        /// </summary>
        [ProtoMember(30)]
        public Dictionary<PlayerPartialData, HeroDBEntity> playerListWithLeader;

        /// <summary>
        /// Used by CreateInstanceFromString, which fills the blank object through Deserialize.
        /// </summary>
        private GetPlayerListResponse()
        {
        }

        /// <summary>
        /// Keeps the caller's list and dictionary by reference, so later changes the caller makes
        /// to them show up in this response.
        /// </summary>
        public GetPlayerListResponse(
            GameOPResultCode resultCode,
            GetPlayerListType getPlayerListType,
            List<PlayerPartialData> playerList,
            Dictionary<PlayerPartialData, HeroDBEntity> playerListWithLeader)
        {
            this.resultCode = resultCode;
            this.getPlayerListType = getPlayerListType;
            this.playerList = playerList;
            this.playerListWithLeader = playerListWithLeader;
        }

        public override byte Code
        {
            get
            {
                return 58;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            GetPlayerListResponse playerListResponse = new GetPlayerListResponse();
            playerListResponse.Deserialize(str);
            return playerListResponse;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetPlayerListResponse>(this);
        }

        public override void Deserialize(string str)
        {
            // A null decode result returns early. A blank instance then keeps its default enum
            // values and null collections.
            GetPlayerListResponse playerListResponse = OperationBase.Deserialize<GetPlayerListResponse>(str);
            if (playerListResponse == null)
                return;
            resultCode = playerListResponse.resultCode;
            getPlayerListType = playerListResponse.getPlayerListType;
            playerList = playerListResponse.playerList;
            // Takes the decoded dictionary object as it is; no keys are re-hashed or copied.
            playerListWithLeader = playerListResponse.playerListWithLeader;
        }
    }
}
