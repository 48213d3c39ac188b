/*
 * Defines the request for operation code 15, which sends a map from item entities to int values
 * under the ItemPage level constraint, with no matching response class. Serialization and
 * rebuilding from a string follow the same base-class pattern as the other operation requests.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using System;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract()]
    public class ConsumeItemsToHeroRequest : RequestBase
    {
        /// <summary>
        /// Declared before _pageList but encoded under tag 10, because protobuf tags, not
        /// declaration order, set the wire field. The constructor argument replaces this initial
        /// empty dictionary.
        /// </summary>
        [ProtoMember(10)]
        public Dictionary<ItemDBEntity, int> itemToHeroDict = new Dictionary<ItemDBEntity, int>();

        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        private ConsumeItemsToHeroRequest()
        {
        }

        public ConsumeItemsToHeroRequest(Dictionary<ItemDBEntity, int> itemToHeroDict)
        {
        	// Stores the caller's dictionary reference, so later changes the caller makes to that
        	// dictionary show up in this request.
        	this.itemToHeroDict = itemToHeroDict;
        }

        public override byte Code
        {
            get { return 15; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.ItemPage.ToString();}
        }

        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var result = new ConsumeItemsToHeroRequest();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<ConsumeItemsToHeroRequest>(str);
            if (result != null)
            {
                // Replaces both collections with the decoded instance's own objects.
                itemToHeroDict = result.itemToHeroDict;
                pageList = result.pageList;
            }
        }
    }
}
