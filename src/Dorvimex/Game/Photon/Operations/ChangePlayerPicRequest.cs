/*
 * Packages a request to change the player's portrait, sending a picture name and a frame name
 * under tags 20 and 30. The page list goes under tag 1. The public constructor sets both names.
 * CreateInstanceFromString creates an empty instance through the private constructor and lets
 * Deserialize copy the decoded names and page list onto it.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ChangePlayerPicRequest : RequestBase
    {
        /// <summary>
        /// Tag 1 holds the page list. Tag 10 is not used by this class, and the two names sit at 20
        /// and 30.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        /// <summary>
        /// 头像图样。
        /// </summary>
        [ProtoMember(20)]
        public string picName = string.Empty;

        /// <summary>
        /// 头像框图样。
        /// </summary>
        [ProtoMember(30)]
        public string frameName = string.Empty;

        /// <summary>
        /// 靜默建構。
        /// </summary>
        private ChangePlayerPicRequest()
        {
        }

        /// <summary>
        /// 建造更換玩家頭像請求。
        /// </summary>
        /// <param name="picName">图样。</param>
        /// <param name="frameName">框图样。</param>
        public ChangePlayerPicRequest(string picName, string frameName)
        {
            // Either name can be set to null here, overriding the empty-string default.
            this.picName = picName;
            this.frameName = frameName;
        }

        /// <summary>
        /// 請求代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                return (byte)GameOPCodeType.ChangePlayerPic;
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
            ChangePlayerPicRequest ret = new ChangePlayerPicRequest();
            // When decoding yields null, both names stay empty strings and the page list stays
            // empty.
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
            ChangePlayerPicRequest cast = Deserialize<ChangePlayerPicRequest>(str);
            if (cast != null)
            {
                this.picName = cast.picName;
                this.frameName = cast.frameName;
                // The page list is taken by reference from the decoded instance.
                this.pageList = cast.pageList;
            }
        }
    }
}
