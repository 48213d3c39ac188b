/*
 * Wraps the result code returned for an update-payload request, under the same operation code as
 * UpdatePayloadRequest. CreateInstanceFromString turns a string from Serialize back into an object
 * by creating an empty instance and copying the parsed result into it.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Photon;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class UpdatePayloadResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;
		
		private UpdatePayloadResponse()
		{	
		}
		
        public UpdatePayloadResponse(GameOPResultCode result)
		{
			this.result = result;
		}

        public override byte Code
        {
            get
            {
                return (byte)DorvimexOperationCode.UpdatePayload;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var tempResponse = new UpdatePayloadResponse();

            tempResponse.Deserialize(str);

            return tempResponse;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            UpdatePayloadResponse temp = Deserialize<UpdatePayloadResponse>(str);
            // On a null parse, result keeps its prior value, which is the enum default of zero for
            // a fresh instance.
            if(temp != null)
            {
                this.result = temp.result;

            }
        }
	}
}
