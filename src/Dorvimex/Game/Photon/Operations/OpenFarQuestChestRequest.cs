/*
 * Defines the OpenFarQuestChest request, which sends an integer chest progress value under
 * protobuf tag 10 with the shared pageList under tag 1. It falls under the FarQuestPage level
 * constraint. The string round trip goes through OperationBase.Serialize and Deserialize, and
 * CreateInstanceFromString builds a fresh instance from its private constructor.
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
    public class OpenFarQuestChestRequest : RequestBase
    {
        /// <summary>
        /// The same progress value also appears as tag 20 of OpenFarQuestChestResponse. Changing
        /// this tag breaks reading strings written with tag 10.
        /// </summary>
        [ProtoMember(10)]
        public int farQuestChestProgress;

        #region pageList
        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList =
            new List<DorvimexTuple<string, DateTime>>();
        #endregion

        OpenFarQuestChestRequest() { }

        public OpenFarQuestChestRequest(int farQuestChestProgress)
        {
            this.farQuestChestProgress = farQuestChestProgress;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.OpenFarQuestChest;
            }
        }
        public override string levelConstraintName
        {
            get
            {
                // Returned through enum ToString, giving "FarQuestPage".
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
            OpenFarQuestChestRequest ret = new OpenFarQuestChestRequest();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<OpenFarQuestChestRequest>(this);
        }
        /// <summary>
        /// Does not deserialize into this object. It copies the two fields from a new one, so on a
        /// null result farQuestChestProgress stays 0 for a blank instance.
        /// </summary>
        public override void Deserialize(string str)
        {
            OpenFarQuestChestRequest obj = OperationBase.Deserialize<OpenFarQuestChestRequest>(str);
            if (obj != null)
            {
                this.farQuestChestProgress = obj.farQuestChestProgress;
                this.pageList = obj.pageList;
            }
        }
    }
}
