/*
 * Defines the message pair for operation code 134: the request sends a hero id under the GuildPage
 * constraint, and the response returns a result code with an int newHeroKey. Each side is rebuilt
 * from a string by constructing an empty instance and copying the decoded fields onto it when
 * decoding yields a non-null object.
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
    public class SetRivalHeroRequest : RequestBase
    {
        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        /// <summary>
        /// Tag 10 carries the hero id, and the page list stays at tag 1.
        /// </summary>
        [ProtoMember(10)]
        public int heroId;

        private SetRivalHeroRequest()
        {
        }

        public SetRivalHeroRequest(int heroId)
        {
        	this.heroId = heroId;
        }

        public override byte Code
        {
            // The request and response both return 134.
            get { return 134; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.GuildPage.ToString();}
        }

        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var result = new SetRivalHeroRequest();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<SetRivalHeroRequest>(str);
            if (result != null)
            {
                // Copies heroId before pageList, but the two assignments are independent, so their
                // order does not matter.
                heroId = result.heroId;
                pageList = result.pageList;
            }
        }
    }
    
    [ProtoContract()]
    public class SetRivalHeroResponse : ResponseBase
    {
        /// <summary>
        /// No initializer, so resultCode holds the enum's zero value until set.
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        /// <summary>
        /// newHeroKey is set only through the constructor or Deserialize, and it stays 0 otherwise.
        /// </summary>
        [ProtoMember(20)]
        public int newHeroKey;

        private SetRivalHeroResponse()
        {
        }

        public SetRivalHeroResponse(GameOPResultCode resultCode, int newHeroKey)
        {
            this.resultCode = resultCode;
            this.newHeroKey = newHeroKey;
        }

        public override byte Code
        {
            get { return 134; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var result = new SetRivalHeroResponse();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<SetRivalHeroResponse>(str);
            if (result != null)
            {
                resultCode = result.resultCode;
                // Both payload fields are copied together, so a response never mixes a decoded
                // resultCode with a stale newHeroKey.
                newHeroKey = result.newHeroKey;
            }
        }
    }
}
