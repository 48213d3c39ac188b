/*
 * Defines the request and response messages for operation code 93: the request asks to add a
 * mercenary by target hero id, and the response returns a result code with a hero entity. Both
 * classes are protobuf-net contracts whose Serialize passes the whole object to the base class.
 * CreateInstanceFromString builds an empty instance through the private constructor and then fills
 * it with Deserialize. Deserialize decodes a temporary instance of the same type and copies its
 * fields onto this one, and leaves them unchanged when decoding yields null.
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
    public class AddMercenaryRequest : RequestBase
    {
        /// <summary>
        /// Tag 1 carries the page list that the pageList override exposes. It starts as an empty
        /// list, so a freshly built request serializes without a null there.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        [ProtoMember(10)]
        public int targetHeroId;

        private AddMercenaryRequest()
        {
        }

        public AddMercenaryRequest(int targetHeroId)
        {
        	this.targetHeroId = targetHeroId;
        }

        /// <summary>
        /// Returns the same value as AddMercenaryResponse.Code, so the request and response share
        /// code 93.
        /// </summary>
        public override byte Code
        {
            get { return 93; }
        }

        public override string levelConstraintName
        {
            // Yields the enum member's name, "GuildPage", as the level-constraint key.
            get { return SubSystemType.GuildPage.ToString();}
        }

        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var result = new AddMercenaryRequest();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<AddMercenaryRequest>(str);
            if (result != null)
            {
                targetHeroId = result.targetHeroId;
                // Assigns the decoded list reference itself, replacing the initial empty list.
                pageList = result.pageList;
            }
        }
    }
    
    [ProtoContract()]
    public class AddMercenaryResponse : ResponseBase
    {
        /// <summary>
        /// resultCode has no initializer, so an instance built by the private constructor holds the
        /// enum's zero value until Deserialize runs.
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        [ProtoMember(20)]
        public HeroDBEntity yourHero;

        private AddMercenaryResponse()
        {
        }

        public AddMercenaryResponse(GameOPResultCode resultCode, HeroDBEntity yourHero)
        {
            this.resultCode = resultCode;
            this.yourHero = yourHero;
        }

        public override byte Code
        {
            get { return 93; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var result = new AddMercenaryResponse();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<AddMercenaryResponse>(str);
            if (result != null)
            {
                resultCode = result.resultCode;
                yourHero = result.yourHero;
            }
        }
    }
}
