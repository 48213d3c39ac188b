/*
 * Packages a request to buy energy as a protobuf-net message. The public constructor records how
 * many units to buy. The private parameterless constructor gives CreateInstanceFromString an empty
 * object to fill. Deserialize decodes a string through the base class and copies count and the
 * page list onto the current instance.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class BuyEnergyRequest : RequestBase
    {
        /// <summary>
        /// Page entries travel under protobuf tag 1. The pageList override below only reads and
        /// replaces this field, so the data is encoded through the field and not the property.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        /// <summary>
        /// 靜默建構。
        /// </summary>
        private BuyEnergyRequest()
        {
        }

        /// <summary>
        /// 建造購買體力請求。
        /// </summary>
        /// <param name="count">數量。</param>
        public BuyEnergyRequest(int count)
        {
            this.count = count;
        }

        /// <summary>
        /// 購買體力數量。
        /// </summary>
        [ProtoMember(10)]
        public int count;

        /// <summary>
        /// 請求代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                return (byte)GameOPCodeType.BuyEnergy;
            }
        }

        /// <summary>
        /// 等級限制開啟系統名稱。
        /// </summary>
        public override string levelConstraintName
        {
            // Enum ToString gives the member name, so this yields the string "BuyEnergy".
            get { return SubSystemType.BuyEnergy.ToString(); }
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
            BuyEnergyRequest ret = new BuyEnergyRequest();
            // If decoding yields null, the instance comes back as built, with count 0 and an empty
            // page list.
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
            BuyEnergyRequest cast = Deserialize<BuyEnergyRequest>(str);
            if (cast != null)
            {
                this.count = cast.count;
                // Assigns the decoded list object itself, so this request and the decoded one
                // share a single list.
                this.pageList = cast.pageList;
            }
        }
    }
}
