/*
 * Packages a request about a target player, identified by a string id under tag 10, with the
 * shared page list under tag 1. It reports "DailyBonusPage" as its level constraint name.
 * CreateInstanceFromString and Deserialize rebuild an instance by decoding a string through the
 * base class and copying the target id and page list.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// 要求推廣玩家行為請求。
    /// </summary>
    [ProtoContract]
    public class CheckRegisterPurchaseRequest : RequestBase
    {
        /// <summary>
        /// 目標玩家 Id。
        /// </summary>
        [ProtoMember(10)]
        public string targetId = string.Empty;

        /// <summary>
        /// 靜默建構。
        /// </summary>
        private CheckRegisterPurchaseRequest()
        {
        }

        /// <summary>
        /// 建造偵測玩家行為請求。
        /// </summary>
        /// <param name="targetId">目標玩家。</param>
        public CheckRegisterPurchaseRequest(string targetId)
        {
            // A null id replaces the empty-string default.
            this.targetId = targetId;
        }

        /// <summary>
        /// 請求代碼。
        /// </summary>
        public override byte Code
        {
            get { return (byte)GameOPCodeType.CheckRegisterPurchase; }
        }

        /// <summary>
        /// 等級限制開啟系統名稱。
        /// </summary>
        public override string levelConstraintName
        {
            // Enum ToString yields "DailyBonusPage".
            get { return SubSystemType.DailyBonusPage.ToString(); }
        }

        /// <summary>
        /// Declared after the properties, which C# allows. Tag 1 must not be reused for another
        /// member.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        /// <summary>
        /// 請求傳送進伺服器的頁面集合。
        /// </summary>
        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        /// <summary>
        /// 建造請求建構式。
        /// </summary>
        /// <returns>請求。</returns>
        public override RequestBase CreateInstanceFromString(string str)
        {
            var ret = new CheckRegisterPurchaseRequest();
            // If decoding yields null, targetId stays empty and the page list stays empty.
            ret.Deserialize(str);
            return ret;
        }

        /// <summary>
        /// 持久請求至字串。
        /// </summary>
        /// <returns>請求是字串。</returns>
        public override string Serialize()
        {
            return Serialize(this);
        }

        /// <summary>
        /// 從字串重建請求。
        /// </summary>
        /// <param name="str">請求字串。</param>
        public override void Deserialize(string str)
        {
            var cast = Deserialize<CheckRegisterPurchaseRequest>(str);
            if (cast != null)
            {
                // Assigns to this instance's own members; the unqualified names refer to the same
                // fields as this.targetId would.
                targetId = cast.targetId;
                pageList = cast.pageList;
            }
        }
    }
}
