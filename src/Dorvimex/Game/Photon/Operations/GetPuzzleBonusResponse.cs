/*
 * Carries the outcome of a puzzle bonus claim: a result code, the items gained and the updated
 * bonus record, each a protobuf-net tagged field. The sender fills it through the public
 * constructor and calls Serialize. The receiver calls CreateInstanceFromString, which builds a
 * blank instance and lets Deserialize copy the parsed fields into it.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetPuzzleBonusResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// Starts as an empty list, so a blank instance never holds null here. The public
        /// constructor replaces it with the caller's own list object, not a copy.
        /// </summary>
        [ProtoMember(20)]
        public List<ItemDBEntity> gainItemList = new List<ItemDBEntity>();

        [ProtoMember(30)]
        public XOperation_PuzzleBonusRecord newPuzzleBonusRecord;

        private GetPuzzleBonusResponse()
        { }

        public GetPuzzleBonusResponse(GameOPResultCode result, List<ItemDBEntity> gainItemList, XOperation_PuzzleBonusRecord newPuzzleBonusRecord)
        {
            this.result = result;
            this.gainItemList = gainItemList;
            this.newPuzzleBonusRecord = newPuzzleBonusRecord;
        }

        #region implement abstract function

        public override byte Code
        {
            get
            {
                return (byte)GameOPCode.GetPuzzleBonus;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            GetPuzzleBonusResponse response = new GetPuzzleBonusResponse();
            response.Deserialize(str);
            return response;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetPuzzleBonusResponse>(this);
        }

        public override void Deserialize(string str)
        {
            GetPuzzleBonusResponse response = OperationBase.Deserialize<GetPuzzleBonusResponse>(str);
            // When parsing yields null the fields keep their current values. On a fresh instance
            // that means the empty item list and a null record.
            if (response != null)
            {
                this.result = response.result;
                this.gainItemList = response.gainItemList;
                this.newPuzzleBonusRecord = response.newPuzzleBonusRecord;
            }
        }

        #endregion implement abstract function

    }
}
