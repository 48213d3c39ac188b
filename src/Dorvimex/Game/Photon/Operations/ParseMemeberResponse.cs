/*
 * Defines the protobuf reply to operation code 7. It returns a GameOPResultCode along with two
 * MemberDBEntity values, memberFrom and memberTo, under tags 20 and 30. CreateInstanceFromString
 * decodes by creating a blank instance and copying the three fields from the object Deserialize
 * returns.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ParseMemeberResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;

        [ProtoMember(20)]
        public MemberDBEntity memberFrom;

        [ProtoMember(30)]
        public MemberDBEntity memberTo;
        
        // 空構造給Deseializer用的, 一般Client端不這樣作
        private ParseMemeberResponse() : base()
        {}

        /// <summary>
        /// Stores the two member entities by reference, so later changes the caller makes to them
        /// before Serialize appear in the encoded reply.
        /// </summary>
        public ParseMemeberResponse (GameOPResultCode result, 
			MemberDBEntity memberFrom, MemberDBEntity memberTo) : base()
        {
            this.result = result;
            this.memberFrom = memberFrom;
            this.memberTo = memberTo;
        }

        // Should be a static value, represent the Opertion的ID
        public override byte Code 
        {
            get 
            {
                return 7;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            ParseMemeberResponse result = new ParseMemeberResponse();
            result.Deserialize(str);

            return result;
        }

        public override string Serialize()
        {
            return Serialize<ParseMemeberResponse>(this);    
        }

        public override void Deserialize(string str)
        {
            // On a null decode nothing is copied: result stays at its enum zero value and both
            // members remain null.
            ParseMemeberResponse result = Deserialize<ParseMemeberResponse>(str);
            if(result != null)
            {
                this.result = result.result;
                this.memberFrom = result.memberFrom;
                this.memberTo = result.memberTo;
            }
        }
    }
}
