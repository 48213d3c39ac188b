/*
 * Packages a request to delete a player, identified by an integer player key and server id under
 * tags 10 and 20, with the page list under tag 1. The public constructor sets both keys.
 * CreateInstanceFromString decodes into an empty instance built by the private constructor.
 * Deserialize copies both keys and the page list onto the current object. The list type is written
 * with full namespace qualification throughout.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// 持久化删除账号
    /// </summary>
    [ProtoContract]
    public class DeletePlayerRequest : RequestBase
    {
        /// <summary>
        /// 玩家 pk 。
        /// </summary>
        [ProtoMember(10)]
        public int playerKey;
        
        /// <summary>
        /// 大厅。
        /// </summary>
        [ProtoMember(20)]
        public int serverId;

        /// <summary>
        /// 靜默建構。
        /// </summary>
        private DeletePlayerRequest()
        {
        }

        /// <summary>
        /// 建構刪除請求。
        /// </summary>
        /// <param name="playerkey">玩家 pk 。</param>
        /// <param name="serverId">大厅。</param>
        public DeletePlayerRequest(int playerkey,int serverId)
        {
            // The parameter is spelled playerkey but is stored in playerKey.
            this.playerKey = playerkey;
            // A serverId of 0 is indistinguishable from an unset field after decoding.
            this.serverId = serverId;
        }

        /// <summary>
        /// 請求代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                return (byte)GameOPCodeType.DeletePlayer;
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
        /// Same tag-1 page list as the other requests, written with the full
        /// System.Collections.Generic name because no using directive imports it.
        /// </summary>
        [ProtoMember(1)]
        private System.Collections.Generic.List<DorvimexTuple<string, System.DateTime>> _pageList = new System.Collections.Generic.List<DorvimexTuple<string, System.DateTime>>();

        /// <summary>
        /// 請求傳送進伺服器的頁面集合。
        /// </summary>
        public override System.Collections.Generic.List<DorvimexTuple<string, System.DateTime>> pageList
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
            DeletePlayerRequest ret = new DeletePlayerRequest();
            // A null decode leaves both keys at 0 and the page list empty.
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
            DeletePlayerRequest cast = Deserialize<DeletePlayerRequest>(str);
            if (cast != null)
            {
                // All three serialized members are copied; a new member would also need a line
                // here.
                this.playerKey = cast.playerKey;
                this.serverId = cast.serverId;
                this.pageList = cast.pageList;
            }
        }
    }
}
