/*
 * Serializes a fight's result fields and derives stage, chapter and episode data on demand from
 * id; those derived properties have no ProtoMember, so they never travel and are looked up again
 * on every read.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Game.Entity;
using UnityEngine;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.IngameData
{
	[ProtoContract]
	[ProtoInclude(1004, typeof(CoopFightData))]
	public class NormalFightData : FightDataBase
	{
		[ProtoMember(110)]
		public bool isWin = false;
		[ProtoMember(120)]
		public string id;
		[ProtoMember(150)]
		public List<Dorvimex.Game.Entity.ItemDBEntity> itemList = new List<Dorvimex.Game.Entity.ItemDBEntity> ();
		[ProtoMember(140)]
		public int star = 0;

		/// <summary>
		/// Unlike the lists, this starts as null; a null member is not written, so it stays null
		/// after a round trip.
		/// </summary>
		[ProtoMember(160)]
		public Dorvimex.Game.Entity.RaidBossDBEntity raidBoss = null;
		[ProtoMember(170)]
		public int bossKey = 0;
		[ProtoMember(180)]
		public int friendId = 0;
		[ProtoMember(191)]
		public bool star1 = false;
		[ProtoMember(192)]
		public bool star2 = false;
		[ProtoMember(193)]
		public bool star3 = false;

		[ProtoMember(200)]
		public BattleResultState resultState;

		[ProtoMember(210)]
		public long currentRaidDamage;


		public NormalFightData()
		{

		}
		public NormalFightData(string _id)
		{
			id = _id;
		}

		/// <summary>
		/// Walks id to stageData to chapterData; if a step yields null, reading the next member
		/// throws NullReferenceException.
		/// </summary>
		public string episodeId
		{
			get
			{
				return chapterData.episodeId;
			}
		}
		public Dorvimex.Game.Entity.CampaignChapterExcelEntity chapterData
		{
			get
			{
				return stageData.getChapterExcelEntity;
			}
		}
		public Dorvimex.Game.Entity.CampaignStageExcelEntity stageData
		{
			get
			{
				return Dorvimex.Game.Entity.CampaignStageExcelManager.Instance.GetDataByID (id);
			}
		}
		/// <summary>
		/// Passes the serialized itemList and the caller's playerData to the shared utility; this
		/// class adds nothing of its own to the result.
		/// </summary>
		public List<Dorvimex.Game.Entity.ItemDBEntity> getDisplayItemList(Dorvimex.Game.Entity.PlayerData playerData)
		{
            return Dorvimex.Game.Utilities.UtilitiesFunctions.getDisplayItemList(itemList, playerData);
		}
	}
}
