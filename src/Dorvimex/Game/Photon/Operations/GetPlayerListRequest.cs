/*
 * Carries a request for a player list whose kind is chosen by a GetPlayerListType value, plus the
 * shared pageList, as a protobuf-net contract. Serialize encodes the whole object through
 * OperationBase. CreateInstanceFromString builds a blank instance through the private constructor
 * and fills it with Deserialize. Code 58 is also the Code of GetPlayerListResponse.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetPlayerListRequest : RequestBase
    {
        /// <summary>
        /// The only query field. Its tag 10 must stay stable for peers to decode it.
        /// </summary>
        [ProtoMember(10)]
        public GetPlayerListType getPlayerListType;
        /// <summary>
        /// Tag 1 and an empty starting list, the same layout every request in this document uses
        /// for pageList.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Private, so a blank instance is only produced inside this class, for
        /// CreateInstanceFromString.
        /// </summary>
        private GetPlayerListRequest()
            : base()
        {
        }

        /// <summary>
        /// Stores only the list type; pageList keeps its empty initial list.
        /// </summary>
        public GetPlayerListRequest(GetPlayerListType getPlayerListType)
            : base()
        {
            this.getPlayerListType = getPlayerListType;
        }

        public override byte Code
        {
            get
            {
                return 58;
            }
        }

        public override string levelConstraintName
        {
            get
            {
                return SubSystemType.BuyEnergy.ToString();
            }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get
            {
                return _pageList;
            }
            set
            {
                _pageList = value;
            }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            GetPlayerListRequest getPlayerListRequest = new GetPlayerListRequest();
            getPlayerListRequest.Deserialize(str);
            return getPlayerListRequest;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetPlayerListRequest>(this);
        }

        public override void Deserialize(string str)
        {
            // Decodes into a separate object because the instance cannot replace itself. A null
            // result returns early and leaves getPlayerListType and pageList unchanged.
            GetPlayerListRequest getPlayerListRequest = OperationBase.Deserialize<GetPlayerListRequest>(str);
            if (getPlayerListRequest == null)
                return;
            getPlayerListType = getPlayerListRequest.getPlayerListType;
            // Adopts the decoded list object, not a copy of its entries.
            pageList = getPlayerListRequest.pageList;
        }
    }
}
