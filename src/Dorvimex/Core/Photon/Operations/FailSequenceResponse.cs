/*
 * Defines the protobuf response for operation code 6, which carries one integer, startOPId.
 * CreateInstanceFromString builds an empty instance and lets Deserialize copy the decoded value
 * into it. If decoding returns null, the instance keeps startOPId at 0.
 */
using ProtoBuf;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Core.Photon.Operations
{
	[ProtoContract]
	public class FailSequenceResponse : ResponseBase 
	{
		/// <summary>
		/// The protobuf field number, not the field name, identifies this value on the wire.
		/// Changing 10 stops strings that were already serialized from filling startOPId.
		/// </summary>
		[ProtoMember(10)]
		public int startOPId;
		
		private FailSequenceResponse() : base() 
		{}

		public FailSequenceResponse(int startOPId) : base()
		{
			this.startOPId = startOPId;
		}
		
		// Should be a static value, represent the Opertion的ID
		public override byte Code
		{
			get 
			{
				return 6;
			}
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			FailSequenceResponse result = new FailSequenceResponse();
			result.Deserialize(str);
			return result;
		}

		public override string Serialize()
		{
			return Serialize<FailSequenceResponse>(this);
		}

		public override void Deserialize(string str)
		{
			FailSequenceResponse result = Deserialize<FailSequenceResponse>(str);
			if(result != null)
			{
				this.startOPId = result.startOPId;
			}
		}
	}
}
