/*
 * Packages a customer service submission. A CustomerServiceDBEntity goes under tag 20 and the page
 * list under tag 1. The public constructor stores the entity. CreateInstanceFromString makes an
 * empty instance through the private constructor and fills it with Deserialize, which copies the
 * decoded entity and page list. Its level constraint name is "NoConstraint".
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
    public class SendCustomerServiceRequest : RequestBase
    {
        /// <summary>
        /// Tag 1 holds the page list; tag 10 is not used in this class.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        /// <summary>
        /// Unlike most payload members here, this one has no initializer, so it is null until
        /// assigned.
        /// </summary>
        [ProtoMember(20)]
        public CustomerServiceDBEntity content;

        /// <summary>
        /// 靜默建構。
        /// </summary>
        private SendCustomerServiceRequest()
        {
        }

        /// <summary>
        /// 建造發送客服請求。
        /// </summary>
        /// <param name="content">客服內容。</param>
        public SendCustomerServiceRequest(CustomerServiceDBEntity content)
        {
            // The entity reference is stored as given.
            this.content = content;
        }

        /// <summary>
        /// 請求代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                return (byte)GameOPCodeType.SendCustomerService;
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
            SendCustomerServiceRequest ret = new SendCustomerServiceRequest();
            // A null decode leaves content null and the page list empty, so callers reading
            // content must allow for null.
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
            SendCustomerServiceRequest cast = Deserialize<SendCustomerServiceRequest>(str);
            if (cast != null)
            {
                // Both serialized members are copied by reference from the decoded instance.
                this.content = cast.content;
                this.pageList = cast.pageList;
            }
        }
    }
}
