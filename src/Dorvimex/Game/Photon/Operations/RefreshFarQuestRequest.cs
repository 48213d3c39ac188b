/*
 * Defines the RefreshFarQuest request, which sends a rank id string under protobuf tag 10 and a
 * sweep flag under tag 20, plus the shared pageList under tag 1. It uses the FarQuestPage level
 * constraint. CreateInstanceFromString and Deserialize restore both fields and the page list from
 * a string produced by Serialize.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class RefreshFarQuestRequest : RequestBase
    {
        [ProtoMember(10)]
        public string rankId;
        /// <summary>
        /// This field's name begins with a capital letter, unlike the other fields. Its value comes
        /// from the constructor's optional IsSweep argument.
        /// </summary>
        [ProtoMember(20)]
        public bool IsSweep;

        #region pageList
        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList =
            new List<DorvimexTuple<string, DateTime>>();
        #endregion

        /// <summary>
        /// Leaves rankId null and IsSweep false until Deserialize fills them.
        /// </summary>
        RefreshFarQuestRequest() { }

        /// <summary>
        /// IsSweep is optional, so new RefreshFarQuestRequest(rankId) stores false for the flag.
        /// </summary>
        public RefreshFarQuestRequest(string rankId,bool IsSweep=false)
        {
            this.rankId = rankId;
            this.IsSweep = IsSweep;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.RefreshFarQuest;
            }
        }
        public override string levelConstraintName
        {
            get
            {
                return Game.Utilities.SubSystemType.FarQuestPage.ToString();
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
            RefreshFarQuestRequest ret = new RefreshFarQuestRequest();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<RefreshFarQuestRequest>(this);
        }
        /// <summary>
        /// rankId, IsSweep and pageList are all copied from the deserialized object. When that
        /// object is null, the current values stay, for example null and false on a blank instance.
        /// </summary>
        public override void Deserialize(string str)
        {
            RefreshFarQuestRequest obj = OperationBase.Deserialize<RefreshFarQuestRequest>(str);
            if (obj != null)
            {
                this.rankId = obj.rankId;
                this.IsSweep = obj.IsSweep;
                this.pageList = obj.pageList;
            }
        }
    }
}
