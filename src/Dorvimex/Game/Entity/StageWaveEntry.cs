/*
 * One spawn event in a stage wave. It is parsed from tokens that each start with a one-letter tag
 * followed by a value. Only the 'm' tag sets eventType to Monster. realLevel is not parsed and is
 * filled in later from levelOffset. Copy duplicates an entry field by field.
 */
using UnityEngine;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    public class StageWaveEntry
    {
        [ProtoBuf.ProtoMember(10)]
        public StageWaveEventType eventType;

        [ProtoBuf.ProtoMember(20)]
        public int id;

        [ProtoBuf.ProtoMember(30)]
        public float seconds;

        [ProtoBuf.ProtoMember(40)]
        public int count;

        [ProtoBuf.ProtoMember(45)]
        public int type;
        
        [ProtoBuf.ProtoMember(50)]
        public int levelOffset;

        [ProtoBuf.ProtoMember(55)]
        public int realLevel;

        [ProtoBuf.ProtoMember(60)]
        public int waveCount;

        [ProtoBuf.ProtoMember(70)]
        public float size;


        /// <summary>
        /// These two flags are not protobuf members, so serialization does not keep them.
        /// </summary>
        public bool isSummon;
        public bool isSummoning;

        [ProtoBuf.ProtoMember(80)]
        public string onHitPassiveStr = "None";

        /// <summary>
        /// Example tokens "m1001", "l2", "c3", "d1.5" give a Monster with id 1001, levelOffset 2,
        /// count 3 and seconds 1.5. Unknown tags are ignored. A repeated tag keeps its last value.
        /// Each token sits in its own try block, so a bad token leaves its field unchanged and the
        /// other tokens still apply.
        /// </summary>
        public StageWaveEntry(StringList strList)
        {
            foreach (var subStr in strList.List)
            {
                try
                {
                    // An empty token throws here and is skipped by the catch.
                    var subStrSub = subStr.Substring(1);
                    switch (subStr[0])
                    {
                        case 'm':
                            eventType = StageWaveEventType.Monster;
                            id = System.Convert.ToInt32(subStrSub);
                            break;
                        case 'l':
                            levelOffset = System.Convert.ToInt32(subStrSub);
                            break;
                        case 't':
                            type = System.Convert.ToInt32(subStrSub);
                            break;
                        case 'd':
                            // Uses the invariant culture so decimal points parse the same in every
                            // locale.
                            seconds = System.Convert.ToSingle(subStrSub, System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case 'c':
                            count = System.Convert.ToInt32(subStrSub);
                            break;
                        case 'w':
                            waveCount = System.Convert.ToInt32(subStrSub);
                            break;
                        case 's':
                            size = System.Convert.ToSingle(subStrSub, System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case 'o':
                            onHitPassiveStr = subStrSub;
                            break;
                    }
                }
                catch (System.Exception)
                {

                }
            }
        }

        public StageWaveEntry()
        {

        }

        /// <summary>
        /// Copies every field except isSummoning.
        /// </summary>
        public void Copy(StageWaveEntry entry)
        {
            this.eventType = entry.eventType;
            this.id = entry.id;
            this.seconds = entry.seconds;
            this.count = entry.count;
            this.type = entry.type;
            this.levelOffset = entry.levelOffset;
            this.realLevel = entry.realLevel;
            this.waveCount = entry.waveCount;
            this.size = entry.size;
            this.onHitPassiveStr = entry.onHitPassiveStr;
            this.isSummon = entry.isSummon;
        }
    }
}
