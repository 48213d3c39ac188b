/*
 * Database row of the log table that records one operation: who performed it, when, its name, its
 * response time, and its input and output key-value pairs. The pairs live in two private
 * dictionaries. They reach the database through the input and output string columns, which write
 * them as comma-separated key=value text and parse that text back. addInput and addOutput fill the
 * dictionaries, and setBasicData fills the identity and timestamp fields from a player's data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.Entity;
using System.Linq;

using Dorvimex.Core.Data;


namespace Dorvimex.Game.Entity
{
    [Table("log")]
    public class LogDBEntity
    {
        #region DB Entity Relationship
            [Key]
            public int logKey { get; set; }
        #endregion

        #region Property For Save Data

        /// <summary>
        /// Keys and values must not contain ',' or '=', or the text columns will not parse back to
        /// the same pairs.
        /// </summary>
        private Dictionary<string, string> realInput = new Dictionary<string, string>();
        private Dictionary<string, string> realOutput = new Dictionary<string, string>();

            [Index("memberKey", 0)]
            [Required]
            public int memberKey { get; set; }

            [Index("playerKey", 0)]
            [Required]
            public int playerKey { get; set; }

            [Index("serverId", 0)]
            [Required]
            public int serverId { get; set; }

            [Required]
            public int peerId { get; set; }

            [Required]
            public DateTime logTime { get; set; }

            /// <summary>
            /// 為了方便作統計，所以除了記錄日期時間，再獨立記錄日期
            /// </summary>
            [Required]
            [Index("logDate", 0)]
            public DateTime logDate { get; set; }

            [Index("opName", 0)]
            [Required]
            [StringLength(60)]
            public string opName { get; set; }

            [Required]
            [StringLength(5000)]
            public string input 
            {
                get
                {
                    // An empty dictionary is written as "[]", which the setter treats as nothing
                    // to load.
                    if (realInput.Count == 0)
                    {
                        return "[]";
                    }

                    return string.Join(",", realInput.Select(a => a.Key + "=" + a.Value).ToArray());
                }

                set
                {
                    // Empty text returns before Clear, so the existing pairs are kept rather than
                    // emptied.
                    if (value == "[]" || value == string.Empty)
                    {
                        return;
                    }

                    realInput.Clear();

                    string[] arrayOfKeyValues = value.Split(',');

                    foreach (string keyValue in arrayOfKeyValues)
                    {
                        // Pieces without '=' are dropped, and anything after a second '=' is lost,
                        // e.g. "a=b=c" gives a→b. A key repeated in the text makes Add throw.
                        string[] arrayKeyValue = keyValue.Split('=');

                        if (arrayKeyValue.Count() >= 2)
                        {
                            realInput.Add(arrayKeyValue[0], arrayKeyValue[1]);
                        }
                    }
                }
            }

            [Required]
            [StringLength(5000)]
            public string output
            {
                get
                {
                    if (realOutput.Count == 0)
                    {
                        return "[]";
                    }

                    return string.Join(",", realOutput.Select(a => a.Key + "=" + a.Value).ToArray());
                }

                set
                {
                    if (value == "[]" || value == string.Empty)
                    {
                        return;
                    }

                    // Parsed the same way as input.
                    realOutput.Clear();

                    string[] arrayOfKeyValues = value.Split(',');

                    foreach (string keyValue in arrayOfKeyValues)
                    {
                        string[] arrayKeyValue = keyValue.Split('=');

                        if (arrayKeyValue.Count() >= 2)
                        {
                            realOutput.Add(arrayKeyValue[0], arrayKeyValue[1]);
                        }
                    }
                }
            }

            [Required]
            public double responseTime { get; set; }

        #endregion

        public LogDBEntity()
        {
            // Default row with zero identity keys, a placeholder operation name and the current
            // local time.
            this.memberKey = 0;
            this.playerKey = 0;
            this.serverId = 0;
            this.opName = "NoOpName";
            this.logTime = DateTime.Now;
            this.logDate = this.logTime.Date;
        }

        public LogDBEntity(PlayerData pData)
        {
            // Only the identity keys and timestamps are set here; opName is left for the caller.
            this.setBasicData(pData);
        }

        #region public function
        
        public void setBasicData(PlayerData pData)
        {
            this.memberKey = pData.memberDBEntity.memberKey;
            this.playerKey = pData.playerDBEntity.playerKey;
            this.serverId = pData.playerDBEntity.serverId;

            // Stamps the current local time, so calling this again on an existing row refreshes
            // both timestamps.
            this.logTime = DateTime.Now;
            this.logDate = this.logTime.Date;
        }

        public void addInput(object o1, object o2)
        {
            if (o1 == null || o2 == null)
            {
                return;
            }

            // Keys are compared by their ToString text, and a repeated key replaces the earlier
            // value. A null key or value is ignored.
            if (realInput.ContainsKey(o1.ToString()))
            {
                realInput.Remove(o1.ToString());
            }

            realInput.Add(o1.ToString(), o2.ToString());
        }

        public void addOutput(object o1, object o2)
        {
            if (o1 == null || o2 == null)
            {
                return;
            }

            // Same rule as addInput: a repeated key replaces the earlier value.
            if (realOutput.ContainsKey(o1.ToString()))
            {
                realOutput.Remove(o1.ToString());
            }

            realOutput.Add(o1.ToString(), o2.ToString());
        }

        #endregion

    }
}
