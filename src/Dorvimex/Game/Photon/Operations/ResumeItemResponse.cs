/*
 * Wraps the result code returned for a resume-item request, under the same operation code as
 * ResumeItemRequest. A string from Serialize is turned back into an object by
 * CreateInstanceFromString, which creates an empty instance and copies the parsed result into it.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Photon;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class ResumeItemResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;
		
		private ResumeItemResponse()
		{	
		}
		
        public ResumeItemResponse(GameOPResultCode result)
		{
			this.result = result;
		}

        public override byte Code
        {
            get
            {
                return (byte)DorvimexOperationCode.ResumeItem;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var tempResponse = new ResumeItemResponse();

            tempResponse.Deserialize(str);

            return tempResponse;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            ResumeItemResponse temp = Deserialize<ResumeItemResponse>(str);
            // On a null parse, result keeps its prior value, which is the enum default of zero for
            // a fresh instance.
            if(temp != null)
            {
                this.result = temp.result;
            }
        }
	}
}
