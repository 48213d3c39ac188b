/*
 * Defines the StartCheckFarQuest request, which carries a FarQuestFightData under protobuf tag 10
 * and the shared pageList under tag 1. It has the same layout as FinishFarQuestRequest but a
 * different operation code. It falls under the FarQuestPage level constraint and is rebuilt from a
 * string by CreateInstanceFromString, which delegates to Deserialize.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.IngameData;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class StartCheckFarQuestRequest : RequestBase
    {
        /// <summary>
        /// Starts as an empty FarQuestFightData so a blank instance holds an object. The public
        /// constructor stores the caller's reference instead, without copying it.
        /// </summary>
        [ProtoMember(10)]
        public FarQuestFightData fightData = new FarQuestFightData();

        #region pageList
        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList =
            new List<DorvimexTuple<string, DateTime>>();
        #endregion

        StartCheckFarQuestRequest() { }

        public StartCheckFarQuestRequest(FarQuestFightData fightData)
        {
            this.fightData = fightData;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.StartCheckFarQuest;
            }
        }
        public override string levelConstraintName
        {
            get
            {
                // Through enum ToString this returns "FarQuestPage".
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
            StartCheckFarQuestRequest ret = new StartCheckFarQuestRequest();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<StartCheckFarQuestRequest>(this);
        }
        /// <summary>
        /// A null result from OperationBase.Deserialize leaves fightData and pageList as they were,
        /// while a non-null result makes both point at that object's data.
        /// </summary>
        public override void Deserialize(string str)
        {
            StartCheckFarQuestRequest obj = OperationBase.Deserialize<StartCheckFarQuestRequest>(str);
            if (obj != null)
            {
                this.fightData = obj.fightData;
                this.pageList = obj.pageList;
            }
        }
    }
}
