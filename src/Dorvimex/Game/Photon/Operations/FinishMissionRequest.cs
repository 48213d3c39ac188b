/*
 * Asks the server to complete missions and hand out their rewards, sending a list of mission keys
 * and a flag for claiming a whole type at once. Serialize encodes the whole object. Deserialize
 * copies both fields and the page list from a decoded copy. Its level constraint name is
 * MissionPage.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// 完成任務
	/// </summary>
	[ProtoContract]
	public class FinishMissionRequest : RequestBase
	{
		
		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		// 任務ID upper =  type lower = missionId 
		[ProtoMember(10)]
		public List<DorvimexTuple<int, int>> missionId = new List<DorvimexTuple<int, int>>();
		
		// 領取特定類型任務獎勵 如最後全部領取進度獎勵
		[ProtoMember(20)]
		public bool isAllMission;
		/// <summary>
		/// CreateInstanceFromString starts from this blank object before decoding into it.
		/// </summary>
		private FinishMissionRequest() {}
		
		public FinishMissionRequest(List<DorvimexTuple<int, int>> missionId, bool isAllMission)
		{
			// The caller's list is stored by reference, so changing it after construction changes
			// what gets serialized.
			this.missionId = missionId;
			this.isAllMission = isAllMission;
		}
		
		public override byte Code
		{
			get { return (byte)GameOPCode.FinishMissionRequest; }
		}

		public override string levelConstraintName {
			get {
				return SubSystemType.MissionPage.ToString();
			}
		}
		
		public override List<DorvimexTuple<string, DateTime>> pageList {
			get {
				return _pageList;
			}
			set {
				_pageList = value;
			}
		}
		
		public override RequestBase CreateInstanceFromString (string str)
		{
			FinishMissionRequest tmpSelf = new FinishMissionRequest();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<FinishMissionRequest>(this);
		}
		
		public override void Deserialize(string str)
		{
			FinishMissionRequest tmpResult = Deserialize<FinishMissionRequest>(str);
			// With a null decode, the empty mission list, a false flag and an empty page list stay
			// in place.
			if(tmpResult != null){
				this.missionId = tmpResult.missionId;
				this.isAllMission = tmpResult.isAllMission;
				this.pageList = tmpResult.pageList;
			}
		}

	}
}
