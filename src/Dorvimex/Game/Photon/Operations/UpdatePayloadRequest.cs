/*
 * Defines the update-payload request. Its only payload field is an integer under tag 10, alongside
 * the page list under tag 1. It serializes to a string through the base helper.
 * CreateInstanceFromString rebuilds it by making an empty instance and letting Deserialize copy
 * dummy and the page list from the parsed object.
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
	public class UpdatePayloadRequest : RequestBase
	{
		[ProtoMember(10)]
		public int dummy;
		
		/// <summary>
		/// Starts as an empty list so pageList is non-null before any deserialization.
		/// </summary>
		[ProtoMember(1)]
		private List<DorvimexTuple<String, DateTime>> _pageList = new List<DorvimexTuple<String, DateTime>>();
		
		private UpdatePayloadRequest()
		{	
		}
		
		public UpdatePayloadRequest(int dummy)
		{
		}

        public override byte Code
        {
            get
            {
                return (byte)DorvimexOperationCode.UpdatePayload;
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
            var tempRequest = new UpdatePayloadRequest();

            tempRequest.Deserialize(str);

            return tempRequest;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            UpdatePayloadRequest temp = Deserialize<UpdatePayloadRequest>(str);
            // On a null parse, both dummy and the page list keep their prior values.
            if(temp != null)
            {
                this.dummy = temp.dummy;

                this.pageList = temp.pageList;
            }
        }
	}
}
