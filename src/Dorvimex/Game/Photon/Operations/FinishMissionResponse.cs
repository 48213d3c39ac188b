/*
 * Answers a mission-completion request with a result code, the mission keys it refers to and the
 * reward items. CreateInstanceFromString makes a blank instance and fills it through Deserialize,
 * which copies the three fields from a decoded copy.
 */
using ProtoBuf;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// 回傳任務執行結果
	/// </summary>
	[ProtoContract]
	public class FinishMissionResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;
		
		// 任務ID upper =  type lower = missionId 
		[ProtoMember(20)]
		public List<DorvimexTuple<int, int>> missionId = new List<DorvimexTuple<int, int>>();
		
		// 回傳獎勵Item
		[ProtoMember(30)]
		public List<ItemDBEntity> rewardList = new List<ItemDBEntity>();
		
		private FinishMissionResponse() {}
		
		public FinishMissionResponse(GameOPResultCode result, List<DorvimexTuple<int, int>> missionId, List<ItemDBEntity> rewardList)
		{
			this.result = result;
			this.missionId = missionId;
			this.rewardList = rewardList;
		}

		
		public override byte Code
		{
			get { return (byte)GameOPCode.FinishMissionResponse; }
		}
		
		public override ResponseBase CreateInstanceFromString (string str)
		{
			FinishMissionResponse tmpSelf = new FinishMissionResponse();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<FinishMissionResponse>(this);
		}
		
		public override void Deserialize(string str)
		{
			FinishMissionResponse tmpResult = Deserialize<FinishMissionResponse>(str);
			// A null decode leaves the result, keys and rewards unchanged.
			if(tmpResult != null){
				this.result = tmpResult.result;
				this.missionId = tmpResult.missionId;
				this.rewardList = tmpResult.rewardList;
				
			}
		}

	}
}
