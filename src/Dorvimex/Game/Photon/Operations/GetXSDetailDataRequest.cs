/*
 * Defines the protobuf request for operation code 69, answered by GetXSDetailDataResponse. It
 * sends a single string id along with the page list at tag 1. Serialize encodes both fields.
 * CreateInstanceFromString decodes into a new instance through the private constructor, and
 * Deserialize copies id and pageList from the decoded temporary.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetXSDetailDataRequest : RequestBase
    {
        [ProtoMember(10)]
        public string id;

        [ProtoMember(1)]
        private List <DorvimexTuple<string, DateTime>> _pageList = new List <DorvimexTuple<string, DateTime>>();

        private GetXSDetailDataRequest() : base()
        {
        }

        /// <summary>
        /// Takes no base() call explicitly, but C# still runs RequestBase's parameterless
        /// constructor first, the same as the private one does.
        /// </summary>
        public GetXSDetailDataRequest(string _id) 
        {
            this.id = _id;
        }

        // Should be a static value, represent the Opertion的ID
        public override byte Code 
        {
            get 
            {
                return 69;
            }
        }
       
        public override string levelConstraintName
        { 
            get 
            {
                // Returns the name of SubSystemType.NoConstraint as a string. Renaming that enum
                // member changes the value callers receive.
                return SubSystemType.NoConstraint.ToString(); 
            }
        }

        public override List <DorvimexTuple<string, DateTime>> pageList
        { 
            get 
            {
                return  _pageList;
            }

            set
            {
                _pageList = value;
            }
        }
        
        public override RequestBase CreateInstanceFromString(string str)
		{
            GetXSDetailDataRequest result = new GetXSDetailDataRequest();
            result.Deserialize(str);

            return result;
        }

        public override string Serialize()
        {
            return Serialize < GetXSDetailDataRequest > (this);
        }

        public override void Deserialize(string str)
        {
            // Decoding builds a separate object; its id and page list then replace this instance's
            // fields. A null result leaves id null and the initializer's empty page list in place.
            GetXSDetailDataRequest result = Deserialize < GetXSDetailDataRequest > (str);
            if (result != null)
            {
                id = result.id;
                pageList = result.pageList;
            }
        }
    }
}
