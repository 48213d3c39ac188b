/*
 * Reply to SetGuildDungeonCheckPoint carrying seven protobuf fields: the result code, member and
 * guild entities, a list of bonus items, the next bonus entry, and two ints named historyHigh and
 * newHigh. The sender passes all seven to the constructor and calls Serialize. The receiver
 * rebuilds the reply with CreateInstanceFromString, whose Deserialize step copies every field
 * across.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SetGuildDungeonCheckPointResponse : ResponseBase
    {
        [ProtoMember( 10 )]
        public GameOPResultCode resultCode;

        [ProtoMember( 20 )]
        public GuildMemberDBEntity guildMemberData;

        [ProtoMember( 30 )]
        public GuildDBEntity guildData;

        /// <summary>
        /// Has no initializer, so it is null on an instance built by the private constructor,
        /// unlike the empty collections set up in the other messages here.
        /// </summary>
        [ProtoMember( 40 )]
        public List<ItemDBEntity> bonusItemList;

        [ProtoMember( 50 )]
        public GDPersonBonusExcelEntity nextBonus;

        /// <summary>
        /// historyHigh and newHigh are plain ints at tags 60 and 70, and both are 0 until set.
        /// </summary>
        [ProtoMember( 60 )]
        public int historyHigh;

        [ProtoMember( 70 )]
        public int newHigh;

        private SetGuildDungeonCheckPointResponse()
        {
        }

        /// <summary>
        /// Takes all seven values by position. historyHigh and newHigh are both int, so passing
        /// them in swapped order still compiles.
        /// </summary>
        public SetGuildDungeonCheckPointResponse( GameOPResultCode resultCode, GuildMemberDBEntity guildMemberData, GuildDBEntity guildData, List<ItemDBEntity> bonusItemList, GDPersonBonusExcelEntity nextBonus, int historyHigh, int newHigh )
        {
            this.resultCode = resultCode;
            this.guildMemberData = guildMemberData;
            this.guildData = guildData;
            this.bonusItemList = bonusItemList;
            this.nextBonus = nextBonus;
            this.historyHigh = historyHigh;
            this.newHigh = newHigh;
        }

        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.SetGuildDungeonCheckPoint;
            }
        }

        /// <summary>
        /// If decoding yields null, the returned reply has the default result code, null references
        /// and 0 for both ints.
        /// </summary>
        public override ResponseBase CreateInstanceFromString( string str )
        {
            SetGuildDungeonCheckPointResponse selField = new SetGuildDungeonCheckPointResponse();
            selField.Deserialize( str );
            return selField;
        }

        public override string Serialize()
        {
            return Serialize<SetGuildDungeonCheckPointResponse>( this );
        }

        public override void Deserialize( string str )
        {
            SetGuildDungeonCheckPointResponse selDeserializedData = Deserialize<SetGuildDungeonCheckPointResponse>( str );
            // All seven fields are copied only when decoding returns an object.
            if ( selDeserializedData != null )
            {
                resultCode = selDeserializedData.resultCode;
                guildMemberData = selDeserializedData.guildMemberData;
                guildData = selDeserializedData.guildData;
                bonusItemList = selDeserializedData.bonusItemList;
                nextBonus = selDeserializedData.nextBonus;
                historyHigh = selDeserializedData.historyHigh;
                newHigh = selDeserializedData.newHigh;
            }
        }
    }
}
