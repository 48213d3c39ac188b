/*
 * Asks the server for a puzzle bonus under the GetPuzzleBonus op code, using the Puzzle subsystem
 * name as its constraint. The request bundles an XOperationBase record, the puzzle type and the
 * page list. It serializes through OperationBase and is rebuilt by CreateInstanceFromString, which
 * decodes into an instance made by the private constructor.
 */
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetPuzzleBonusRequest : RequestBase
    {    
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        [ProtoMember(10)] public XOperationBase operationBase; // 拿到紀錄用
        [ProtoMember(20)] public GetPuzzleBonusType puzzleType; // 拼圖類型

        private GetPuzzleBonusRequest() { }

        public GetPuzzleBonusRequest(XOperationBase operationBase, GetPuzzleBonusType puzzleType)
        {
            this.operationBase = operationBase;
            this.puzzleType = puzzleType;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.GetPuzzleBonus; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.Puzzle.ToString(); }
        }

        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        /// <summary>
        /// When decoding returns null, the result has a null operationBase, the enum's zero
        /// puzzleType and an empty page list.
        /// </summary>
        public override RequestBase CreateInstanceFromString(string str)
        {
            GetPuzzleBonusRequest t = new GetPuzzleBonusRequest();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetPuzzleBonusRequest>(this);
        }

        /// <summary>
        /// The page list, operationBase and puzzleType are copied here, and only when deserializing
        /// gives a result.
        /// </summary>
        public override void Deserialize(string str)
        {
            GetPuzzleBonusRequest t = OperationBase.Deserialize<GetPuzzleBonusRequest>(str);
            if (t != null)
            {
			    // Writes the _pageList backing field directly rather than going through pageList.
			    // The outcome is the same, since that property's setter only assigns the field.
			    operationBase = t.operationBase;
			    puzzleType = t.puzzleType;
			    _pageList = t._pageList;
            }
        }
        
    }
}
