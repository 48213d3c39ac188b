/*
 * Defines the message pair for operation code 96: the request sends only its page list, and the
 * response returns a dictionary of hero entities keyed by int. Unlike the other responses in this
 * namespace, this response has no result-code field, so its only tag is 20.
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
    public class GetYourMercenaryRequest : RequestBase
    {
        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        private GetYourMercenaryRequest()
        {
        }

        public GetYourMercenaryRequest(int dummy)
        {
        }

        public override byte Code
        {
            get { return 96; }
        }

        public override string levelConstraintName
        {
            // The GuildPage name string is the level-constraint key, as with the other mercenary
            // requests.
            get { return SubSystemType.GuildPage.ToString();}
        }

        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var result = new GetYourMercenaryRequest();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<GetYourMercenaryRequest>(str);
            if (result != null)
            {
                // Only the page list travels with this request, so it is the only field copied.
                pageList = result.pageList;
            }
        }
    }
    
    [ProtoContract()]
    public class GetYourMercenaryResponse : ResponseBase
    {
        /// <summary>
        /// Tag 20 with no tag 10 in this class. An instance from the private constructor keeps null
        /// here until a decoded dictionary is copied in.
        /// </summary>
        [ProtoMember(20)]
        public Dictionary<int, HeroDBEntity> yourHeroes;

        private GetYourMercenaryResponse()
        {
        }

        public GetYourMercenaryResponse(Dictionary<int, HeroDBEntity> yourHeroes)
        {
            // Stores the caller's dictionary reference rather than building a new one.
            this.yourHeroes = yourHeroes;
        }

        public override byte Code
        {
            get { return 96; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var result = new GetYourMercenaryResponse();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<GetYourMercenaryResponse>(str);
            if (result != null)
            {
                // When decoding returns null, yourHeroes is left as it was, which is null for an
                // instance made by CreateInstanceFromString.
                yourHeroes = result.yourHeroes;
            }
        }
    }
}
