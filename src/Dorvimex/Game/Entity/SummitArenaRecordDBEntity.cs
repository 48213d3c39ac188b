/*
 * Database and protobuf entity for one summit arena match record between an attacker and a
 * defender. Round results are kept as a list of booleans, stored in the database as the
 * comma-separated string strWinLoseList, and isAttackerWin tallies them. Both teams are
 * protobuf-serialized into Base64 strings behind playerHeroes and enemyHeroes, alongside each
 * side's talent change. CompareTo orders records by datetime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract, Table("summit_arena_record")]
    public class SummitArenaRecordDBEntity : IComparable<SummitArenaRecordDBEntity>
    {
        [Key]
        public int recordKey { get; set; }

        [ForeignKey("attackerKey")]
        public PlayerDBEntity attacker { get; set; }
        [ProtoMember(10)]
        public int attackerKey { get; set; }

        [ForeignKey("defenderKey")]
        public PlayerDBEntity defender { get; set; }
        [ProtoMember(20)]
        public int defenderKey { get; set; }

        [ProtoMember(30)]
        [Required]
        public DateTime datetime { get; set; }

        /// <summary>
        /// Sent over protobuf as a list, but reaches the database only through strWinLoseList.
        /// </summary>
        [ProtoMember(40)]
        [NotMapped]
        public List<bool> winLoseList = new List<bool>();

        [StringLength(100)]
        [Required]
        public string strWinLoseList
        {
            get
            {
                // A null or empty list is written as "-"; otherwise each bool's ToString is joined
                // with commas, so true, false, true becomes "True,False,True".
                if (winLoseList == null || winLoseList.Count == 0)
                {
                    return "-";
                }
                
                return winLoseList.Select(result => result.ToString()).Aggregate((left, right) => left + "," + right);
            }
            set
            {
                // Setting the string always replaces the list. "-" leaves it empty, and any token
                // other than exactly "True" becomes false, so "True,False,True" gives three
                // entries and "true" gives false.
                winLoseList = new List<bool>();
                if (value != "-")
                {
                    foreach (string result in value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (result == "True")
                        {
                            winLoseList.Add(true);
                        }
                        else
                        {
                            winLoseList.Add(false);
                        }
                    }
                }
            }
        }

        [NotMapped]
        public bool isAttackerWin
        {
            get
            {
                // The attacker wins only with strictly more true entries than false ones: 2 of 3
                // is a win, while 1 to 1 or an empty list is not.
                int winCount = 0;
                int loseCount = 0;
                foreach (bool isWin in winLoseList)
                {
                    if (isWin)
                    {
                        winCount++;
                    }
                    else
                    {
                        loseCount++;
                    }
                }
                return winCount > loseCount;
            }
        }

        [ProtoMember(50)]
        [Required]
        [StringLength(8000)]
        public string strPlayerTeam { get; set; }

        /// <summary>
        /// Each read decodes a new dictionary from strPlayerTeam, and each write replaces the whole
        /// Base64 string; enemyHeroes works the same way over strEnemyTeam.
        /// </summary>
        [NotMapped]
        public Dictionary<PartialHeroData, SingleHeroFightData> playerHeroes
        {
            get
            {
                byte[] bytes = Convert.FromBase64String(strPlayerTeam);
                MemoryStream stream = new MemoryStream(bytes);
                return Serializer.Deserialize<Dictionary<PartialHeroData, SingleHeroFightData>>(stream);
            }
            set
            {
                MemoryStream stream = new MemoryStream();
                Serializer.Serialize<Dictionary<PartialHeroData, SingleHeroFightData>>(stream, value);
                strPlayerTeam = Convert.ToBase64String(stream.ToArray());
            }
        }

        [ProtoMember(60)]
        [Required]
        [StringLength(8000)]
        public string strEnemyTeam { get; set; }

        [NotMapped]
        public Dictionary<PartialHeroData, SingleHeroFightData> enemyHeroes
        {
            get
            {
                byte[] bytes = Convert.FromBase64String(strEnemyTeam);
                MemoryStream stream = new MemoryStream(bytes);
                return Serializer.Deserialize<Dictionary<PartialHeroData, SingleHeroFightData>>(stream);
            }
            set
            {
                MemoryStream stream = new MemoryStream();
                Serializer.Serialize<Dictionary<PartialHeroData, SingleHeroFightData>>(stream, value);
                strEnemyTeam = Convert.ToBase64String(stream.ToArray());
            }
        }

        [ProtoMember(110)]
        [Required]
        public int attackerTalentChange { get; set; }

        [ProtoMember(120)]
        [Required]
        public int defenderTalentChange { get; set; }

        /// <summary>
        /// Both partial data fields are NotMapped and travel only over protobuf.
        /// </summary>
        [NotMapped]
        [ProtoMember(70)]
        public PlayerPartialData attackerPartialData;

        [NotMapped]
        [ProtoMember(80)]
        public PlayerPartialData defenderPartialData;

        /// <summary>
        /// Compares by datetime only, so records with the same time compare equal.
        /// </summary>
        public int CompareTo(SummitArenaRecordDBEntity other)
        {
            return datetime.CompareTo(other.datetime);
        }
    }
}
