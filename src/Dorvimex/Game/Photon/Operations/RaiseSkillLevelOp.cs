/*
 * Defines the request and response for the LevelUpSkill lobby operation. The request names a hero
 * and a list of int pairs; going by the field name, the first int is a skill id and the second a
 * quantity. The response returns a list of triples (two ints and a result code) and a gold total.
 * Serialize encodes through OperationBase, and CreateInstanceFromString decodes into a new object
 * by copying fields in Deserialize.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoBuf.ProtoContract]
	public class RaiseSkillLevelRequest : RequestBase
	{
		[ProtoBuf.ProtoMember(10)]												
		public int heroId;

		[ProtoBuf.ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

		/// <summary>
		/// For example, heroId 7 with [(301, 2), (305, 1)] sends two pairs. Deserialize on the
		/// receiving side takes the same two-entry list by reference.
		/// </summary>
		[ProtoBuf.ProtoMember(20)]
		public List<DorvimexTuple<int, int>> skillIdAndQuantityList = new List<DorvimexTuple<int, int>>();

		private RaiseSkillLevelRequest ()
		{
		}

		public RaiseSkillLevelRequest (int heroId, List<DorvimexTuple<int, int>> skillIdAndQuantityList)
		{
			this.heroId = heroId;
			this.skillIdAndQuantityList = skillIdAndQuantityList;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.LevelUpSkill;
			}
		}

		/// <summary>
		/// Returns "HeroSkill", the text of the enum member.
		/// </summary>
		override public string levelConstraintName {
			get {
				return SubSystemType.HeroSkill.ToString ();
			}
		}

		public override List<DorvimexTuple<string, DateTime>> pageList {
			get { return _pageList; }
			set { _pageList = value; }
		}

		public override RequestBase CreateInstanceFromString (string str)
		{
			RaiseSkillLevelRequest instance = new RaiseSkillLevelRequest ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<RaiseSkillLevelRequest> (this);
		}

		public override void Deserialize (string str)
		{
			RaiseSkillLevelRequest instance = OperationBase.Deserialize<RaiseSkillLevelRequest> (str);
			if (null != instance) {
				this.heroId = instance.heroId;
				this.skillIdAndQuantityList = instance.skillIdAndQuantityList;
				this.pageList = instance.pageList;
			}
		}
	}

	[ProtoBuf.ProtoContract]
	public class RaiseSkillLevelResponse : ResponseBase
	{
		[ProtoBuf.ProtoMember(20)]
		public int totalGold;
				
		/// <summary>
		/// Tag 10 is declared after tag 20 in the source. The tag numbers, not the declaration
		/// order, fix the wire layout.
		/// </summary>
		[ProtoBuf.ProtoMember(10)]
		public List<DorvimexTuple<int, int, GameOPResultCode>> resultTupleList = new List<DorvimexTuple<int, int, GameOPResultCode>> ();
		private RaiseSkillLevelResponse ()
		{
		}

		public RaiseSkillLevelResponse (List<DorvimexTuple<int, int, GameOPResultCode>> resultTupleList, int totalGold)
		{
			this.resultTupleList = resultTupleList;
			this.totalGold = totalGold;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.LevelUpSkill;
			}
		}

		public override ResponseBase CreateInstanceFromString (string str)
		{
			RaiseSkillLevelResponse instance = new RaiseSkillLevelResponse ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<RaiseSkillLevelResponse> (this);
		}

		public override void Deserialize (string str)
		{
			RaiseSkillLevelResponse instance = OperationBase.Deserialize<RaiseSkillLevelResponse> (str);
			// totalGold is copied along with the list, so a null decode leaves it at 0 and the
			// list empty.
			if (null != instance) {
				this.resultTupleList = instance.resultTupleList;
				this.totalGold = instance.totalGold;
			}
		}
	}
}
