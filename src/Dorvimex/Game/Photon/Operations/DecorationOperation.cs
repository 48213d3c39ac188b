/*
 * Defines the messages for changing decorations (Code 65), unlocking decorations (Code 66) and
 * requesting exception exchange data (Code 74). The change and unlock requests send a table or
 * list of decoration entries. Their responses return result codes keyed or listed by int, and the
 * unlock response also carries a DecorationDBEntity in each entry. Each request keeps the page
 * list under tag 1 and its payload under tag 10, and names CampaignNormal or NoConstraint as its
 * level constraint. Every class decodes by filling a temporary object and copying its fields onto
 * the instance when that object is non-null.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ChangeDecorationRequest : RequestBase
    {
        [ProtoMember(1)] private List<DorvimexTuple<string, DateTime>> _pageList =  new List<DorvimexTuple<string, DateTime>>();
        /// <summary>
        /// Holds one int per DecorationType. Because it is a dictionary, a type can appear at most
        /// once per request.
        /// </summary>
        [ProtoMember(10)] public Dictionary<DecorationType, int> changeTable = new Dictionary<DecorationType, int>();

        ChangeDecorationRequest()
        {

        }
        /// <summary>
        /// Stores the caller's dictionary by reference; pageList stays empty.
        /// </summary>
        public ChangeDecorationRequest(Dictionary<DecorationType, int> changeTable)
        {
            this.changeTable = changeTable;
        }

        public override byte Code
        {
            get { return 65; }
        }

        public override string levelConstraintName
        {
            // CampaignNormal, while UnlockDecorationRequest uses NoConstraint.
            get { return SubSystemType.CampaignNormal.ToString(); }
        }
        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }
        
        public override RequestBase CreateInstanceFromString(string str)
        {
            var operation = new ChangeDecorationRequest();
            operation.Deserialize(str);
            return operation;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var operation = Deserialize<ChangeDecorationRequest>(str);
            if (operation != null)
            {
                // Copies both the change table and the page-list references from the decoded
                // object.
                changeTable = operation.changeTable;
                pageList = operation.pageList;
            }
        }
    }

    [ProtoContract]
    public class ChangeDecorationResponse : ResponseBase
    {
        /// <summary>
        /// Result codes keyed by int, not by DecorationType as in the request's changeTable.
        /// </summary>
        [ProtoMember(10)] public Dictionary<int, GameOPResultCode> resultTable = new Dictionary<int, GameOPResultCode>();

        ChangeDecorationResponse()
        {

        }

        /// <summary>
        /// Stores the given dictionary as it is, so a null argument replaces the empty initializer.
        /// </summary>
        public ChangeDecorationResponse(Dictionary<int, GameOPResultCode> resultTable)
        {
            this.resultTable = resultTable;
        }
        public override byte Code
        {
            get { return 65; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var operation = new ChangeDecorationResponse();
            operation.Deserialize(str);
            return operation;

        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var operation = Deserialize<ChangeDecorationResponse>(str);
            if (operation != null)
            {
                resultTable = operation.resultTable;
            }

        }
    }

    [ProtoContract]
    public class UnlockDecorationRequest : RequestBase
    {
        [ProtoMember(1)] private List<DorvimexTuple<string, DateTime>> _pageList =  new List<DorvimexTuple<string, DateTime>>();
        /// <summary>
        /// Ordered list of (decoration type, int, unlock type) triples. Unlike changeTable, it
        /// allows the same decoration type to appear more than once.
        /// </summary>
        [ProtoMember(10)] public List<DorvimexTuple<DecorationType, int, DecorationUnlockType>> tupleList = new List<DorvimexTuple<DecorationType, int, DecorationUnlockType>>();

        UnlockDecorationRequest()
        {

        }
        public UnlockDecorationRequest(List<DorvimexTuple<DecorationType, int, DecorationUnlockType>> tupleList)
        {
            // Takes the list by reference, so later changes to the caller's list show up in this
            // request.
            this.tupleList = tupleList;
        }

        public override byte Code
        {
            get { return 66; }
        }

        public override string levelConstraintName
        {
            // NoConstraint, unlike the CampaignNormal of ChangeDecorationRequest.
            get { return SubSystemType.NoConstraint.ToString(); }
        }
        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }
        
        public override RequestBase CreateInstanceFromString(string str)
        {
            var operation = new UnlockDecorationRequest();
            operation.Deserialize(str);
            return operation;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var operation = Deserialize<UnlockDecorationRequest>(str);
            if (operation != null)
            {
                tupleList = operation.tupleList;
                pageList = operation.pageList;
            }
        }
    }

    [ProtoContract]
    public class UnlockDecorationResponse : ResponseBase
    {
        /// <summary>
        /// Although named a table, this is a list of (int, decoration record, result) triples.
        /// Entries keep their order, and duplicate ints are allowed.
        /// </summary>
        [ProtoMember(10)] public List< DorvimexTuple<int, DecorationDBEntity, GameOPResultCode>> resultTable = new List<DorvimexTuple<int, DecorationDBEntity, GameOPResultCode>>();

        UnlockDecorationResponse()
        {

        }

        public UnlockDecorationResponse(List<DorvimexTuple<int, DecorationDBEntity, GameOPResultCode> > resultTable)
        {
            // Stores the list by reference, so later changes to the caller's list show up in this
            // response.
            this.resultTable = resultTable;
        }
        public override byte Code
        {
            get { return 66; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var operation = new UnlockDecorationResponse();
            operation.Deserialize(str);
            return operation;

        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var operation = Deserialize<UnlockDecorationResponse>(str);
            if (operation != null)
            {
                // Only resultTable is copied. A null decode result leaves the instance's current
                // list in place, which is the empty initializer list for one built by
                // CreateInstanceFromString.
                resultTable = operation.resultTable;
            }

        }
    }

    [ProtoContract]
    public class AquireExceptionExchangeDataRequest : RequestBase
    {
        [ProtoMember(1)] private List<DorvimexTuple<string, DateTime>> _pageList =  new List<DorvimexTuple<string, DateTime>>();
        /// <summary>
        /// Single int id under tag 10, with no check against zero or negative values here.
        /// </summary>
        [ProtoMember(10)] public int mainId;

        AquireExceptionExchangeDataRequest()
        {

        }
        public AquireExceptionExchangeDataRequest(int mainId)
        {
            this.mainId = mainId;
        }

        public override byte Code
        {
            get { return 74; }
        }

        public override string levelConstraintName
        {
            // CampaignNormal level constraint, the same as ChangeDecorationRequest.
            get { return SubSystemType.CampaignNormal.ToString(); }
        }
        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }
        
        public override RequestBase CreateInstanceFromString(string str)
        {
            var operation = new AquireExceptionExchangeDataRequest();
            operation.Deserialize(str);
            return operation;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var operation = Deserialize<AquireExceptionExchangeDataRequest>(str);
            if (operation != null)
            {
                // mainId and the page list are the only fields copied back.
                mainId = operation.mainId;
                pageList = operation.pageList;
            }
        }
    }
}
