/*
 * Stores one player's entry in a rival round, linked to the round, the player and an optional
 * guild, with the hero used kept as a serialized string column.
 */
using System;
using Dorvimex.Game.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using Dorvimex.Game.XOperation;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;

namespace Dorvimex.Game.Entity
{
	[Table ("xo_record_rival_person")]
	[ProtoContract]
	public class XOperation_Rival_PersonalRecord
	{
		public XOperation_Rival_PersonalRecord()
		{
		}

		[Key]
		[Required]
		public int key {get;set;}

		[ForeignKey("rivalRoundKey")]
		public XOperation_RivalRound rivalRound{ get; set;}
		[ProtoMember(10)]
		[Required]
		public int rivalRoundKey{ get; set;}

		[ForeignKey("playerKey")]
		public PlayerDBEntity player {get ;set;}
		[Required]
		[ProtoMember(15)]
		public int playerKey {get ;set;}

		[ForeignKey("guildKey")]
		public GuildDBEntity guild {get ;set;}
		[ProtoMember(20)]
		[Required]
		public int? guildKey {get ;set;}

		[ProtoMember(40)]
		[Required]
		public string involveHeroDataString { get; set; }

		/// <summary>
		/// Not mapped to the database: each read deserializes involveHeroDataString afresh, so
		/// changes to the returned hero persist only if assigned back through the setter.
		/// </summary>
		[NotMapped]
		public HeroDBEntity heroData {
			get
			{ 
				try
				{
					var retOut = OperationBase.Deserialize<HeroDBEntity>(involveHeroDataString);
					return retOut;

				}
				catch(Exception ex)
				{
					// A string that cannot be deserialized reads as null instead of throwing.
					return null;
				}
			}
			set
			{ 
				string inValue = OperationBase.Serialize<HeroDBEntity>(value);

				involveHeroDataString = inValue;
			}
		}
	}
}
