/*
 * Requests a batch of random sigils under the GenerateRandomSigil op code with the SigilSystem
 * constraint name, and returns the result code with the generated sigil entities. The request
 * names how many sigils to generate and two optional ticket item ids, each 0 when the constructor
 * call leaves them out. Both classes round-trip through strings. Serialize hands the instance to
 * OperationBase, and CreateInstanceFromString fills a fresh private-constructed instance through
 * Deserialize.
 */
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GenerateRandomSigilRequest : RequestBase
    {    
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        /// <summary>
        /// count starts at 1 for instances made by the private constructor, so a null decode in
        /// CreateInstanceFromString yields a request for one sigil. The public constructor has no
        /// default for count.
        /// </summary>
        [ProtoMember(10)] public int count = 1;
        [ProtoMember(20)] public int usingCatTicketItemId = 0;
        [ProtoMember(30)] public int usingPosTicketItemId = 0;

        private GenerateRandomSigilRequest() { }

        /// <summary>
        /// Callers that pass only count get 0 for both ticket ids, the same value the field
        /// initializers use.
        /// </summary>
        public GenerateRandomSigilRequest(int count, int usingCatTicketItemId = 0, int usingPosTicketItemId = 0)
        {
            this.count = count;
            this.usingCatTicketItemId = usingCatTicketItemId;
            this.usingPosTicketItemId = usingPosTicketItemId;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.GenerateRandomSigil; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.SigilSystem.ToString(); }
        }

        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            GenerateRandomSigilRequest t = new GenerateRandomSigilRequest();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GenerateRandomSigilRequest>(this);
        }

        public override void Deserialize(string str)
        {
            GenerateRandomSigilRequest t = OperationBase.Deserialize<GenerateRandomSigilRequest>(str);
            // All three numeric fields and the page list are overwritten together, and only when
            // decoding returns an object.
            if (t != null)
            {
			count = t.count;
			usingCatTicketItemId = t.usingCatTicketItemId;
			usingPosTicketItemId = t.usingPosTicketItemId;
			pageList = t.pageList;
            }
        }
        
    }
}

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GenerateRandomSigilResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode result;
        /// <summary>
        /// Starts empty for a private-constructed response. The public constructor stores the
        /// caller's list reference without copying it.
        /// </summary>
        [ProtoMember(20)] public List<SigilDBEntity> sigilList = new List<SigilDBEntity>();

        private GenerateRandomSigilResponse() { }

        public GenerateRandomSigilResponse(GameOPResultCode result, List<SigilDBEntity> sigilList)
        {
            this.result = result;
            this.sigilList = sigilList;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.GenerateRandomSigil; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            GenerateRandomSigilResponse t = new GenerateRandomSigilResponse();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GenerateRandomSigilResponse>(this);
        }

        public override void Deserialize(string str)
        {
            GenerateRandomSigilResponse t = OperationBase.Deserialize<GenerateRandomSigilResponse>(str);
            if (t != null)
            {
                result = t.result;
			sigilList = t.sigilList;
            }
        }
        
    }
}
