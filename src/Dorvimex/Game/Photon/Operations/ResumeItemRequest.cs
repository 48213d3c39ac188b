/*
 * Carries a request to resume one item for a player on a server, with the whole item entity as
 * payload. It serializes to a string through the base helper. CreateInstanceFromString reverses
 * this: it makes an empty instance with the private constructor and has Deserialize copy the
 * player key, server id, item and page list from the parsed object.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Photon;

using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class ResumeItemRequest : RequestBase
	{
		[ProtoMember(10)]
		public int playerKey;

		[ProtoMember(20)]
		public int serverId;

		/// <summary>
		/// The whole item entity is sent as a nested member under tag 30, not just an identifier.
		/// </summary>
		[ProtoMember(30)]
		public ItemDBEntity item;
		
		/// <summary>
		/// Tag 1 holds the page list. It starts empty, so pageList is non-null before any
		/// deserialization.
		/// </summary>
		[ProtoMember(1)]
		private List<DorvimexTuple<String, DateTime>> _pageList = new List<DorvimexTuple<String, DateTime>>();
		
		private ResumeItemRequest()
		{	
		}
		
		public ResumeItemRequest(
            int playerKey,
            int serverId,
            ItemDBEntity item)
		{
            this.playerKey = playerKey;
		    this.serverId = serverId;
            this.item = item;

		}

        public override byte Code
        {
            get
            {
                return (byte)DorvimexOperationCode.ResumeItem;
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
                return _pageList;
            }
            set
            {
                _pageList = value;
            }
        }


        public override RequestBase CreateInstanceFromString(string str)
        {
            var tempRequest = new ResumeItemRequest();

            tempRequest.Deserialize(str);

            return tempRequest;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            ResumeItemRequest temp = Deserialize<ResumeItemRequest>(str);
            // After a successful parse, the item reference and page list are taken over from the
            // temporary object rather than copied element by element. On null, nothing changes.
            if(temp != null)
            {
                this.playerKey = temp.playerKey;
                this.serverId = temp.serverId;
                this.item = temp.item;

                this.pageList = temp.pageList;
            }
        }
	}
}
