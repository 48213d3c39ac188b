///<summary>
///營運公告
///</summary>

using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
    /// <summary>
    /// Announcement record stored in xo_annoucement and serialized with protobuf. Whether it shows
    /// is computed from isEnable and a time judger parsed from the JSON in strDisplayTimeJudger.
    /// </summary>
    [ProtoContract()]
    [Table("xo_annoucement")]
    public class XAnnouncement : DateTimeEventDataWithID<int>
    {
        /// <summary>
        /// NotMapped because it only mirrors key for the DataWithID base, so it needs no column of
        /// its own.
        /// </summary>
        [NotMapped]
        override public int ID
        {
            get
            {
                return key;
            }
        }

         //--流水號
        [Key]
        [ProtoMember(10)]
        public int key { get; set; }


        //--截圖
        [Required]
        [StringLength(500)]
        [ProtoMember(60)]
        public string pic { get; set; }

        //--期間(紀錄JSON，會記錄顯示與不顯示)
        [Required]
        [ProtoMember(80)]
        [StringLength(1000)]
        public string strDisplayTimeJudger { get; set; }

        /// <summary>
        /// Cache for the parsed judger. Once it is filled, later changes to strDisplayTimeJudger
        /// are not reflected.
        /// </summary>
        [NotMapped]
        private DateTimeJudger _displayTimeJudger;

        [NotMapped]
        public DateTimeJudger displayTimeJudger
        {
            get
            {
                // Parsed lazily on first access, so a malformed string surfaces here rather than
                // when the record loads.
                if (_displayTimeJudger == null)
                {
                    _displayTimeJudger = DateTimeJudger.convert(strDisplayTimeJudger);
                }
                return _displayTimeJudger;
            }
        }

        //--要執行的功能ID
        [Required]
        [ProtoMember(90)]
        public NavigationType clickAction { get; set; }

        //--執行功能的參考參數
        [Required]
        [StringLength(300)]
        [ProtoMember(100)]
        public string clickActionParam { get; set; }

        //--可否被用於營運中
        [Required]
        [ProtoMember(110)]
        public bool isEnable { get; set; }

        //---------------------------------------

        //--取得狀態
        public XOperationStatus getOperationStatus(DateTime dt)
        {
            // A disabled announcement returns before the judger is parsed or consulted.
            if (!isEnable)
            {
                return XOperationStatus.NotEnable;
            }

            DorvimexTuple<DateTime, String> tempTuple = displayTimeJudger.getPreviousEvent(dt);

            // Only an event labeled exactly "Open" yields Display; any other label yields
            // NotDisplay.
            if (tempTuple.item2 == "Open")
            {
                return XOperationStatus.Display;
            }
            else
            {
                return XOperationStatus.NotDisplay;
            }
        }
    }

    /// <summary>
    /// Adds nothing to its base. XWholeDatas reads announcements through
    /// DataWithIDManager&lt;XAnnouncement,int&gt;.Instance directly.
    /// </summary>
    public class XAnnouncementManager : DataWithIDManager<Dorvimex.Game.XOperation.XAnnouncement,int>
    {
    }
}
