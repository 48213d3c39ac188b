/*
 * Defines the protobuf reply to operation code 205. It holds only a GameOPResultCode.
 * CreateInstanceFromString decodes it by creating an empty instance and copying the result out of
 * the object that Deserialize produces.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class FreezePlayerResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		private FreezePlayerResponse() : base()
		{}

		public FreezePlayerResponse (GameOPResultCode result)
		{
			this.result = result;
		}

    // Should be a static value, represent the Opertion的ID
		public override byte Code 
		{
			get 
			{
				return 205;
			}
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			FreezePlayerResponse result = new FreezePlayerResponse();
			result.Deserialize(str);

			return result;
		}

		public override string Serialize()
		{
			return Serialize<FreezePlayerResponse>(this);	
		}

		public override void Deserialize(string str)
		{
			// If the decoded object is null, result stays at the enum's zero value, which is what
			// the private constructor leaves it at.
			FreezePlayerResponse result = Deserialize<FreezePlayerResponse>(str);
			if(result != null)
			{
				this.result = result.result;
			}
		}
	}
}
