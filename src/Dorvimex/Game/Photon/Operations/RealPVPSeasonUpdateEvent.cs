/*
 * An event rather than a request or response: it derives from EventBase and reports
 * EventCode.RealPVPSeasonUpdate. It carries six int values: last season's realPVP level, plus the
 * current level, experience, win count, realPVPWinSTRK and highest level. Serialize and
 * CreateInstanceFromString use the same string round trip through OperationBase as the operations.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using UnityEngine;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class RealPVPSeasonUpdateEvent : EventBase
    {
        /// <summary>
        /// Parameters map one-to-one onto the fields in the order listed. Swapping two int
        /// arguments still compiles, so they must be passed in exactly this order.
        /// </summary>
        public RealPVPSeasonUpdateEvent(int lastSeasonRealPVPLevel, int realPVPLevel, int realPVPExp, int realPVPWinCount, int realPVPWinSTRK, int realPVPHighestLevel)
        {
            this.lastSeasonRealPVPLevel = lastSeasonRealPVPLevel;
            this.realPVPLevel = realPVPLevel;
            this.realPVPExp = realPVPExp;
            this.realPVPWinCount = realPVPWinCount;
            this.realPVPWinSTRK = realPVPWinSTRK;
            this.realPVPHighestLevel = realPVPHighestLevel;
        }

        public override byte Code
        {
            get { return (byte) EventCode.RealPVPSeasonUpdate; }
        }

        override public EventBase CreateInstanceFromString(string str)
        {
            var result = new RealPVPSeasonUpdateEvent();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<RealPVPSeasonUpdateEvent>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<RealPVPSeasonUpdateEvent>(str);
            // A null decode leaves all six values as they were, which is zero each for a fresh
            // instance.
            if (operation != null)
            {
                lastSeasonRealPVPLevel = operation.lastSeasonRealPVPLevel;
                realPVPLevel = operation.realPVPLevel;
                realPVPExp = operation.realPVPExp;
                realPVPWinCount = operation.realPVPWinCount;
                realPVPWinSTRK = operation.realPVPWinSTRK;
                realPVPHighestLevel = operation.realPVPHighestLevel;
            }
        }

        private RealPVPSeasonUpdateEvent()
        {
        }

        /// <summary>
        /// Tags run from 10 to 60 in steps of ten, matching the field order.
        /// </summary>
        [ProtoMember(10)] public int lastSeasonRealPVPLevel;
        [ProtoMember(20)] public int realPVPLevel;
        [ProtoMember(30)] public int realPVPExp;
        [ProtoMember(40)] public int realPVPWinCount;
        [ProtoMember(50)] public int realPVPWinSTRK;
        [ProtoMember(60)] public int realPVPHighestLevel;

    }
}
