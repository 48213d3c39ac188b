/*
 * Carries the outcome of a nickname change: the result code, the item spent, the nickname now in
 * effect and a rename count. It is built with the public constructor on one side and rebuilt from
 * a string on the other. CreateInstanceFromString does this by creating an empty instance and
 * copying each decoded field. Its Code equals ChangeNickNameRequest's, which pairs the two.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// 修改暱稱請求回應。
    /// </summary>
    [ProtoContract]
    public class ChangeNickNameResponse : ResponseBase
    {
        /// <summary>
        /// 執行結果代碼。
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// 花費的物品。
        /// </summary>
        [ProtoMember(20)]
        public ItemDBEntity costItem = new ItemDBEntity();

        /// <summary>
        /// 新的角色名稱暱稱。
        /// </summary>
        [ProtoMember(30)]
        public string newNickName = string.Empty;

        /// <summary>
        /// 改名字的次數。
        /// </summary>
        [ProtoMember(40)]
        public int count;

        /// <summary>
        /// 建構請求。
        /// </summary>
        private ChangeNickNameResponse()
        {
        }

        /// <summary>
        /// 建造修改暱稱回應。
        /// </summary>
        /// <param name="result">執行結果代碼。</param>
        /// <param name="costItem">花費的物品。</param>
        /// <param name="newNickName">新的角色名稱暱稱。</param>
        /// <param name="count">改名字的次數。</param>
        public ChangeNickNameResponse(GameOPResultCode result, ItemDBEntity costItem, string newNickName, int count)
        {
            // Named result here, where the energy and VIP gift responses use resultCode.
            this.result = result;
            this.costItem = costItem;
            // Null passed in replaces the empty-string default.
            this.newNickName = newNickName;
            this.count = count;
        }

        /// <summary>
        /// 回應給請求的代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                // Matches ChangeNickNameRequest.Code.
                return (byte)GameOPCodeType.ChangeNickName;
            }
        }

        /// <summary>
        /// 建造回應建構式。
        /// </summary>
        /// <returns>回應。</returns>
        public override ResponseBase CreateInstanceFromString(string str)
        {
            ChangeNickNameResponse ret = new ChangeNickNameResponse();
            // A null decode leaves the zero result, a new empty cost item, an empty nickname and a
            // count of 0.
            ret.Deserialize(str);
            return ret;
        }

        /// <summary>
        /// 持久回應至字串。
        /// </summary>
        /// <returns>回應序列化過的字串。</returns>
        public override string Serialize()
        {
            return Serialize(this);
        }

        /// <summary>
        /// 從字串重建回應。
        /// </summary>
        /// <param name="str">回應序列化過的字串。</param>
        public override void Deserialize(string str)
        {
            ChangeNickNameResponse cast = Deserialize<ChangeNickNameResponse>(str);
            if (cast != null)
            {
                // Each of the four serialized members is copied; tags 10 through 40 must stay
                // aligned with the sender.
                this.result = cast.result;
                this.costItem = cast.costItem;
                this.newNickName = cast.newNickName;
                this.count = cast.count;
            }
        }
    }
}
