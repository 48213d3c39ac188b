/*
 * Defines the message pair for operation code 94: the request names a target hero, and the
 * response returns a result code, a hero entity and a total gold value. The request is built by
 * its one-argument constructor or rebuilt from a string through CreateInstanceFromString. The
 * response is rebuilt the same way, with Deserialize copying all three fields.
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
    public class ReturnMercenaryRequest : RequestBase
    {
        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        /// <summary>
        /// Sent under tag 10 with the GuildPage constraint, the same layout as the add mercenary
        /// request's targetHeroId.
        /// </summary>
        [ProtoMember(10)]
        public int targetHeroId;

        private ReturnMercenaryRequest()
        {
        }

        public ReturnMercenaryRequest(int targetHeroId)
        {
        	this.targetHeroId = targetHeroId;
        }

        public override byte Code
        {
            // Shared with ReturnMercenaryResponse.Code.
            get { return 94; }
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
            var result = new ReturnMercenaryRequest();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<ReturnMercenaryRequest>(str);
            if (result != null)
            {
                targetHeroId = result.targetHeroId;
                pageList = result.pageList;
            }
        }
    }
    
    [ProtoContract()]
    public class ReturnMercenaryResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        [ProtoMember(20)]
        public HeroDBEntity yourHero;
        /// <summary>
        /// Tag 30. As an int it cannot carry values above int.MaxValue, and it decodes to 0 when
        /// the tag is absent.
        /// </summary>
        [ProtoMember(30)]
        public int totalGold;

        private ReturnMercenaryResponse()
        {
        }

        /// <summary>
        /// The mercenaryHero argument lands in the yourHero field. The wire sees only tag 20, so
        /// the parameter name has no effect on encoding.
        /// </summary>
        public ReturnMercenaryResponse(GameOPResultCode resultCode, HeroDBEntity mercenaryHero, int totalGold)
        {
            this.resultCode = resultCode;
            this.yourHero = mercenaryHero;
            this.totalGold = totalGold;
        }

        public override byte Code
        {
            get { return 94; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var result = new ReturnMercenaryResponse();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<ReturnMercenaryResponse>(str);
            if (result != null)
            {
                resultCode = result.resultCode;
                yourHero = result.yourHero;
                // All three fields are copied, so a decoded response replaces every payload value
                // at once.
                totalGold = result.totalGold;
            }
            
        }
    }
}
