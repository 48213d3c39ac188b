/*
 * Packages a request for the player's full data. It sends a set of PlayerDataType values to leave
 * out under tag 10, and the page list under tag 1. The public constructor stores the set.
 * CreateInstanceFromString decodes into an empty instance, and Deserialize copies the decoded set
 * and page list onto it.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetAllDataRequest : RequestBase
    {
        /// <summary>
        /// Tag 1 holds the page list, and ignoreDataType uses tag 10.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        /// <summary>
        /// 靜默建構。
        /// </summary>
        private GetAllDataRequest()
        {
        }

        /// <summary>
        /// 建造全讀資料請求。
        /// </summary>
        /// <param name="ignoreDataType">忽略全讀的資料類型。</param>
        public GetAllDataRequest(HashSet<PlayerDataType> ignoreDataType)
        {
            // The set reference is kept as given; passing null replaces the empty default set.
            this.ignoreDataType = ignoreDataType;
        }

        /// <summary>
        /// Because this is a HashSet, a type added twice is stored once, so a request cannot hold
        /// duplicates.
        /// </summary>
        [ProtoMember(10)]
        public HashSet<PlayerDataType> ignoreDataType = new HashSet<PlayerDataType>();

        /// <summary>
        /// 請求代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                return (byte)GameOPCodeType.GetAllData;
            }
        }

        /// <summary>
        /// 等級限制開啟系統名稱。
        /// </summary>
        public override string levelConstraintName
        {
            get
            {
                // Returns "NoConstraint".
                return SubSystemType.NoConstraint.ToString();
            }
        }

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
            GetAllDataRequest ret = new GetAllDataRequest();
            // If decoding yields null, the ignore set stays empty and the page list stays empty.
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
            GetAllDataRequest cast = Deserialize<GetAllDataRequest>(str);
            if (cast != null)
            {
                // Takes the decoded set object itself, not a copy.
                this.ignoreDataType = cast.ignoreDataType;
                this.pageList = cast.pageList;
            }
        }
    }
}
