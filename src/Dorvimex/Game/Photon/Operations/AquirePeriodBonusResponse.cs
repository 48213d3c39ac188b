/*
 * Returns the result of a timed-bonus claim: the result code, the period it refers to, the bonus
 * record and the items gained. Serialize and Deserialize move the object to and from a string.
 * CreateInstanceFromString builds a blank instance and fills it from that string through
 * Deserialize.
 */
using ProtoBuf;
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// 回傳領取時間獎勵
	/// </summary>
	[ProtoContract]
	public class AquirePeriodBonusResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;
		
		[ProtoMember(15)]
		public string periodId = string.Empty;
		
		/// <summary>
		/// dbEntity has no initializer and stays null until the constructor or a decode sets it.
		/// </summary>
		[ProtoMember(20)]
		public PeriodBonusDBEntity dbEntity;
		
		/// <summary>
		/// gainItems starts empty, but the constructor stores the caller's list reference directly,
		/// so later changes to that list are seen here too.
		/// </summary>
		[ProtoMember(30)]
		public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();
		
		private AquirePeriodBonusResponse() {}
		
		public AquirePeriodBonusResponse(GameOPResultCode result, string periodId, PeriodBonusDBEntity dbEntity, List<ItemDBEntity> gainItems)
		{
			this.result = result;
			this.periodId = periodId;
			this.dbEntity = dbEntity;
			this.gainItems = gainItems;
		}

		
		public override byte Code
		{
			get { return (byte)GameOPCode.AquirePeriodBonusResponse; }
		}
		
		public override ResponseBase CreateInstanceFromString (string str)
		{
			AquirePeriodBonusResponse tmpSelf = new AquirePeriodBonusResponse();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<AquirePeriodBonusResponse>(this);
		}
		
		public override void Deserialize(string str)
		{
			AquirePeriodBonusResponse tmpResult = Deserialize<AquirePeriodBonusResponse>(str);
			// On a null decode, the previous result, period, record and item list all remain.
			if(tmpResult != null){
				this.result = tmpResult.result;
				this.periodId = tmpResult.periodId;
				this.dbEntity = tmpResult.dbEntity;
				this.gainItems = tmpResult.gainItems;
				
			}
		}
	}
}
