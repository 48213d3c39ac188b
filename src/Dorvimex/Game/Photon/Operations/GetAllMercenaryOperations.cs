/*
 * Defines the message pair for operation code 95. The request carries no payload beyond its page
 * list, and the response returns a result code with a map from each player's partial data to a
 * list of hero entities. The response is filled either through its two-argument constructor or by
 * CreateInstanceFromString, which decodes a temporary instance and copies its two fields over.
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
    public class GetAllMercenaryRequest : RequestBase
    {
        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        private GetAllMercenaryRequest()
        {
        }

        public GetAllMercenaryRequest(int dummy)
        {
        }

        public override byte Code
        {
            get { return 95; }
        }

        public override string levelConstraintName
        {
            // Uses the same GuildPage key as the add and return mercenary requests.
            get { return SubSystemType.GuildPage.ToString();}
        }

        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var result = new GetAllMercenaryRequest();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<GetAllMercenaryRequest>(str);
            if (result != null)
            {
                // pageList is the only field to copy, because tag 1 is this request's only
                // serialized member.
                pageList = result.pageList;
            }
        }
    }
    
    [ProtoContract()]
    public class GetAllMercenaryResponse : ResponseBase
    {
        /// <summary>
        /// resultCode has no initializer, so it holds the enum's zero value until it is set.
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        /// <summary>
        /// No initializer, so an instance built by the private constructor holds null here until
        /// Deserialize copies a decoded map in.
        /// </summary>
        [ProtoMember(20)]
        public Dictionary<PlayerPartialData, List<HeroDBEntity>> mercenaryList;

        private GetAllMercenaryResponse()
        {
        }

        public GetAllMercenaryResponse(GameOPResultCode resultCode, Dictionary<PlayerPartialData, List<HeroDBEntity>> mercenaryList)
        {
            this.resultCode = resultCode;
            this.mercenaryList = mercenaryList;
        }

        public override byte Code
        {
            get { return 95; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var result = new GetAllMercenaryResponse();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<GetAllMercenaryResponse>(str);
            if (result != null)
            {
                resultCode = result.resultCode;
                // The decoded dictionary object is assigned as is, including its nested hero
                // lists.
                mercenaryList = result.mercenaryList;
            }
        }
    }
}
