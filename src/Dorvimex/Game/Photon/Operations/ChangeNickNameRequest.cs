/*
 * Packages a request to change the player's nickname, sending the new name under tag 20 and a
 * rename count under tag 30, next to the page list under tag 1. The public constructor sets both
 * payload fields. CreateInstanceFromString and Deserialize rebuild an instance from a string by
 * decoding through the base class and copying the three fields.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ChangeNickNameRequest : RequestBase
    {
        /// <summary>
        /// The payload members below start at tag 20, so tag 10 is free in this class. The numbers
        /// must match on both ends for decoding to work.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        /// <summary>
        /// 靜默建構。
        /// </summary>
        private ChangeNickNameRequest()
        {
        }

        /// <summary>
        /// 建造修改暱稱請求。
        /// </summary>
        /// <param name="nickname">角色名稱暱稱。</param>
        /// <param name="changeNewNicknameCount">改過名字的次數。</param>
        public ChangeNickNameRequest(string nickname, int changeNewNicknameCount)
        {
            // A null argument replaces the empty-string default with null.
            this.nickname = nickname;
            this.changeNewNicknameCount = changeNewNicknameCount;
        }

        /// <summary>
        /// 修改成新名字。
        /// </summary>
        [ProtoMember(20)]
        public string nickname = string.Empty;

        /// <summary>
        /// 改過名字的次數。
        /// </summary>
        [ProtoMember(30)]
        public int changeNewNicknameCount;

        /// <summary>
        /// 請求代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                return (byte)GameOPCodeType.ChangeNickName;
            }
        }

        /// <summary>
        /// 等級限制開啟系統名稱。
        /// </summary>
        public override string levelConstraintName
        {
            get
            {
                // Returns "NoConstraint", the same name used by ChangePlayerPicRequest,
                // DeletePlayerRequest, GetAllDataRequest and SendCustomerServiceRequest.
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
            ChangeNickNameRequest ret = new ChangeNickNameRequest();
            // If decoding yields null, nickname stays the empty string and the count stays 0.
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
            ChangeNickNameRequest cast = Deserialize<ChangeNickNameRequest>(str);
            if (cast != null)
            {
                // Copies nickname, count and page list; a member added later has to be copied here
                // as well.
                this.nickname = cast.nickname;
                this.changeNewNicknameCount = cast.changeNewNicknameCount;
                this.pageList = cast.pageList;
            }
        }
    }
}
