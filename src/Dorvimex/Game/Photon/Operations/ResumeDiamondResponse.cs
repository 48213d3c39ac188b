/*
 * Wraps the result code sent back for a resume-diamond request, under the same operation code as
 * ResumeDiamondRequest. It round-trips through the base string serializer:
 * CreateInstanceFromString builds an empty object, and Deserialize copies the single result field
 * into it.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Photon;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class ResumeDiamondResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;
		
		private ResumeDiamondResponse()
		{	
		}
		
        public ResumeDiamondResponse(GameOPResultCode result)
		{
			this.result = result;
		}

        public override byte Code
        {
            get
            {
                return (byte)DorvimexOperationCode.ResumeDiamond;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var tempResponse = new ResumeDiamondResponse();

            tempResponse.Deserialize(str);

            return tempResponse;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            ResumeDiamondResponse temp = Deserialize<ResumeDiamondResponse>(str);
            // On a null parse, result keeps its prior value. For an instance from
            // CreateInstanceFromString, that is the enum default of zero.
            if(temp != null)
            {
                this.result = temp.result;
            }
        }
	}
}
