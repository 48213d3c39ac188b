/*
 * Records the enemy chosen for a far quest wave and when it was created. The matching level and
 * stage table rows are resolved on every read, with no caching. getDisplayMonster combines the
 * two: the stage supplies the monsters and the level supplies a level adjustment.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
	[ProtoBuf.ProtoContract]
	[Table("farquest_enemy")]
	public class FarQuestEnemyDBEntity
	{
		#region Property
		[Key]
		public int farQuestKey { get; set; }

		[ProtoBuf.ProtoMember(10)]
		[Required]
		public int enemyWaveCount { get; set; }

		[Required]
		[ProtoBuf.ProtoMember(20)]
		public int enemyId { get; set; }

		[ProtoBuf.ProtoMember(30)]
		[Required]
		public DateTime createTime { get; set; }
		#endregion Property

		#region Function
		public FarQuestLevelExcelEntity levelExcelEntity
		{
			get
			{
				return FarQuestLevelExcelManager.Instance.GetDataByID(this.enemyWaveCount);
			}
		}

		public FarQuestStageExcelEntity stageExcelEntity
		{
			get
			{
				return FarQuestStageExcelManager.Instance.GetDataByID(this.enemyId);
			}
		}

		public List<MonsterExcelEntity> getDisplayMonster(PlayerData playerData)
		{
			// If either table row is missing, an empty list is returned instead of a partial one.
			if (this.stageExcelEntity != null && this.levelExcelEntity != null)
			{
				int levelAdjust = this.levelExcelEntity.levelAdjust;
                return stageExcelEntity.getMonsterDisplayList(playerData, levelAdjust);
			}
			return new List<MonsterExcelEntity>();
		}

		public override string ToString()
		{
			return String.Format("Count={0} \nenemyId={1}", enemyWaveCount, enemyId);
		}
		#endregion
	}
}
