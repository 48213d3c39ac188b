/*
 * Carries the reply to an equip request as Code 14. It holds an overall result, the hero id, and a
 * map from int to a result code for each entry, under tags 10, 20 and 30. The map's int keys have
 * the same type as the request's equipPos entries. Serialize goes through OperationBase, and
 * CreateInstanceFromString restores the fields by running Deserialize on an empty instance.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class HeroEquipItemResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode result = GameOPResultCode.Success;

        [ProtoMember(20)] public int heroId;

        /// <summary>
        /// Starts as an empty dictionary; the public constructor and Deserialize swap in the
        /// reference they are given, which could be null.
        /// </summary>
        [ProtoMember(30)] public Dictionary<int, GameOPResultCode> equipItemResult =
                    new Dictionary<int, GameOPResultCode>();

        private HeroEquipItemResponse() { }

        public HeroEquipItemResponse(GameOPResultCode result, int heroId, Dictionary<int, GameOPResultCode> equipItemResult)
        {
            this.result = result;
            this.heroId = heroId;
            this.equipItemResult = equipItemResult;
        }

        public override byte Code
        {
            get { return 14; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var ret = new HeroEquipItemResponse();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HeroEquipItemResponse>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<HeroEquipItemResponse>(str);

            // A null copy leaves result at Success, heroId at 0 and the dictionary empty on a
            // fresh instance.
            if (tmp == null)
                return;

            result = tmp.result;
            heroId = tmp.heroId;
            equipItemResult = tmp.equipItemResult;
        }
    }
}
