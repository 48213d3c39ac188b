/*
 * Builds the request for the GetXSBriefDatas operation. It carries no payload beyond the page list
 * of string and DateTime pairs that every request here exposes through pageList. It reports no
 * level constraint, and it is serialized and parsed through OperationBase, with the page list
 * under protobuf-net tag 1.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetXSBriefDatasRequest : RequestBase
    {
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private GetXSBriefDatasRequest() { }

        /// <summary>
        /// The argument is never read. This is the only public constructor, since the parameterless
        /// one is private and used by CreateInstanceFromString.
        /// </summary>
        public GetXSBriefDatasRequest(int dummy) {}

        #region implement abstract function
        public override byte Code
        {
            get
            {
                return (byte)GameOPCode.GetXSBriefDatas;
            }
        }

        public override string levelConstraintName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get
            {
                return this._pageList;
            }

            set
            {
                this._pageList = value;
            }
        }


        public override RequestBase CreateInstanceFromString(string str)
        {
            GetXSBriefDatasRequest response = new GetXSBriefDatasRequest();
            response.Deserialize(str);
            return response;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetXSBriefDatasRequest>(this);
        }

        public override void Deserialize(string str)
        {
            GetXSBriefDatasRequest response = OperationBase.Deserialize<GetXSBriefDatasRequest>(str);
            if (response != null)
            {
                // Only the page list is copied, since it is the sole serialized member. A null
                // parse leaves the current list in place.
                this.pageList = response.pageList;
            }
        }

        #endregion implement abstract function
    }
}
