/*
 * Snapshots a player's real PVP standing for one season into the log_real_pvp_season table. The
 * constructor copies the identity keys and the seven realPVP counters from a PlayerDBEntity and
 * stamps the current local time. Only the season and the counters have protobuf member numbers, so
 * the keys and times are left out of serialized messages. Records sort by logTime.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;

namespace Dorvimex.Game.Entity {
  /// <summary>
  /// 競技場賽季資料
  /// 當 Season 重設後，會對有過競技場紀錄的玩家寫入
  /// </summary>
  [Table ("log_real_pvp_season")]
  [ProtoBuf.ProtoContractAttribute]
  public class LogRealPVPSeasonDBEntity : IComparable<LogRealPVPSeasonDBEntity> {
    /// <summary>
    /// playerDBEntity must not be null. The values are copied once, so later changes to the player
    /// do not reach this record.
    /// </summary>
    public LogRealPVPSeasonDBEntity (int season, PlayerDBEntity playerDBEntity) {

      memberKey = playerDBEntity.memberKey;
      playerKey = playerDBEntity.playerKey;
      serverId = playerDBEntity.serverId;
      logTime = DateTime.Now;
      // logDate keeps only the date part of logTime for the per-day index. Both come from one
      // DateTime.Now read, so they name the same day.
      logDate = logTime.Date;
      this.season = season;

      // The counters are copied with the level, so one record holds the player's totals at the
      // moment the log is written.
      realPVPLevel = playerDBEntity.realPVPLevel;
      realPVPExp = playerDBEntity.realPVPExp;
      realPVPHighestLevel = playerDBEntity.realPVPHighestLevel;
      realPVPFightCount = playerDBEntity.realPVPFightCount;
      realPVPWinCount = playerDBEntity.realPVPWinCount;
      realPVPKillCount = playerDBEntity.realPVPKillCount;
      realPVPBestWinSTRK = playerDBEntity.realPVPBestWinSTRK;

    }

    /// <summary>
    /// Primary key for the log row; the constructor does not set it.
    /// </summary>
    [Key]
    public int recordKey { get; set; }
    /// <summary>
    /// 對於每個玩家的索引值
    /// </summary>
    [Required]
    [Index("playerKey", 0)]
    public int playerKey { get; set; }

    /// <summary>
    /// 對於每個帳號的索引值
    /// </summary>
    [Required]
    [Index("memberKey", 0)]
    public int memberKey { get; set; }

    /// <summary>
    /// 對於每個伺服器的索引值
    /// </summary>
    [Required]
    [Index("serverId", 0)]
    public int serverId { get; set; }
    [Required]
    public DateTime logTime { get; set; }
    [Required]
    [Index("logDate", 0)]
    public DateTime logDate { get; set; }
    /// <summary>
    /// 哪個賽季的資料
    /// </summary>
    [ProtoMember (10)]
    [Required]
    public int season { get; set; }

    /// <summary>
    /// 競技場的階級
    /// </summary>
    [Required]
    [ProtoMember(20)]
    public int realPVPLevel { get; set; }

    /// <summary>
    /// 競技場排名的實際數值
    /// </summary>
    [Required]
    [ProtoMember(30)]
    public int realPVPExp { get; set; }

    /// <summary>
    /// 競技場歷史最高名次
    /// </summary>
    [Required]
    [ProtoMember(40)]
    public int realPVPHighestLevel { get; set; }

    /// <summary>
    /// 攻防次數
    /// </summary>
    [Required]
    [ProtoMember(50)]
    public int realPVPFightCount { get; set; }

    /// <summary>
    /// 攻防勝利次數
    /// </summary>
    [Required]
    [ProtoMember(60)]
    public int realPVPWinCount { get; set; }

    /// <summary>
    /// 擊殺次數
    /// </summary>
    [Required]
    [ProtoMember(70)]
    public int realPVPKillCount { get; set; }

    /// <summary>
    /// 攻防最高連勝
    /// </summary>
    [Required]
    [ProtoMember(80)]
    public int realPVPBestWinSTRK { get; set; }

    /// <summary>
    /// Compares the full logTime rather than logDate, so two records from the same day still sort
    /// by time of day.
    /// </summary>
    public int CompareTo(LogRealPVPSeasonDBEntity other)
    {
      return logTime.CompareTo(other.logTime);
    }
  }
}
