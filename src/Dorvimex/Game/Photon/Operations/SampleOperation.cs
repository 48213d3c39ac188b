/*
 * Defines a sample exchange of three protobuf messages. SampleRequest carries two numbers, and
 * SampleResponse carries one number back under the same operation code. SampleEvent carries one
 * number under a code from GameEventCode rather than DorvimexOperationCode. Each class serializes
 * itself to a string through its base helper and is rebuilt from a string in two steps: its
 * private constructor creates an empty instance, then the parsed fields are copied in. Only the
 * request carries a page list and a level constraint name.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Photon;

using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SampleRequest : RequestBase
    {
        /// <summary>
        /// Tags 10 and 20 identify the two numbers on the wire. Renaming the fields keeps old
        /// strings readable, but changing the tags does not.
        /// </summary>
        [ProtoMember(10)]
        public int NumberOne;
        [ProtoMember(20)]
        public int NumberTwo;

        [ProtoMember(1)]
        private List<DorvimexTuple<String, DateTime>> _pageList = new List<DorvimexTuple<String, DateTime>>();

        private SampleRequest()
        {
        }

        public SampleRequest(int numberOne, int numberTwo)
        {
            this.NumberOne = numberOne;
            this.NumberTwo = numberTwo;
        }


        public override byte Code
        {
            get
            {
                return (byte)DorvimexOperationCode.Sample;
            }
        }

        public override string levelConstraintName
        {
            get
            {
                // Returns the enum member's name as a string. Every request class in these files
                // returns this same value.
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
            var tempRequest = new SampleRequest();

            tempRequest.Deserialize(str);

            return tempRequest;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            SampleRequest temp = Deserialize<SampleRequest>(str);
            // A null parse leaves both numbers and the page list untouched.
            if (temp != null)
            {
                this.NumberOne = temp.NumberOne;
                this.NumberTwo = temp.NumberTwo;

                this.pageList = temp.pageList;
            }
        }
    }


    /// <summary>
    /// Uses the same operation code as SampleRequest and holds no page list or level constraint.
    /// </summary>
    [ProtoContract]
    public class SampleResponse : ResponseBase
    {
        [ProtoMember(10)]
        public int PlusResult;

        private SampleResponse()
        {
        }

        public SampleResponse(int plusResult)
        {
            PlusResult = plusResult;
        }

        public override byte Code
        {
            get
            {
                return (byte)DorvimexOperationCode.Sample;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var tempResponse = new SampleResponse();

            tempResponse.Deserialize(str);

            return tempResponse;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            SampleResponse temp = Deserialize<SampleResponse>(str);
            if (temp != null)
            {
                this.PlusResult = temp.PlusResult;
            }
        }
    }



    /// <summary>
    /// Derives from EventBase instead of ResponseBase and takes its code byte from GameEventCode.
    /// </summary>
    [ProtoContract]
    public class SampleEvent : EventBase
    {
        [ProtoMember(10)]
        public int MinusResult;

        private SampleEvent()
        {
        }

        public SampleEvent(int minusResult)
        {
            MinusResult = minusResult;
        }

        public override byte Code
        {
            get
            {
                return (byte)GameEventCode.Sample;
            }
        }

        public override EventBase CreateInstanceFromString(string str)
        {
            var tempEvent = new SampleEvent();
            // Deserialize fills the fresh instance in place. If parsing yields null, MinusResult
            // stays zero.
            tempEvent.Deserialize(str);

            return tempEvent;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            SampleEvent temp = Deserialize<SampleEvent>(str);
            if (temp != null)
            {
                this.MinusResult = temp.MinusResult;
            }
        }

    }
}
