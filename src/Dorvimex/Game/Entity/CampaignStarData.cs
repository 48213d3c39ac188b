/*
 * A protobuf-serialized star rule holding a rule type and string parameters; its display text
 * comes from BattleStarManager, which is passed this object.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    public class CampaignStarData
    {
        [ProtoBuf.ProtoMember(10)]
        public CampaignStarRuleType ruleType;

        [ProtoBuf.ProtoMember(20)]
        public List<string> requiementParams = new List<string>();

        public string getDisplayString
        {
            get
            {
                return BattleStarManager.Instance.getDisplayText(this);
            }
        }

        public CampaignStarData()
        {
        }
    }
}
