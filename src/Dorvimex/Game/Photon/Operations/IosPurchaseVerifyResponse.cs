/*
 * Defines the protobuf reply to operation code 5. It returns an IosPurchaseVerifyResultCode and a
 * ProductID string. CreateInstanceFromString decodes it by filling a blank instance from the
 * object Deserialize produces.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class IosPurchaseVerifyResponse : ResponseBase
	{
		[ProtoMember(10)]
		public IosPurchaseVerifyResultCode Result;

		[ProtoMember(20)]
		public string ProductID;

		private IosPurchaseVerifyResponse() : base()
		{}

		/// <summary>
		/// Stores both arguments unchanged; productID may be null.
		/// </summary>
		public IosPurchaseVerifyResponse (IosPurchaseVerifyResultCode result, string productID)
		{
			Result = result;
			ProductID = productID;
		}

		// Should be a static value, represent the Opertion的ID
		public override byte Code 
		{
			get 
			{
				return 5;
			}
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			IosPurchaseVerifyResponse result = new IosPurchaseVerifyResponse();
			result.Deserialize(str);

			return result;
		}

		public override string Serialize()
		{
			return Serialize<IosPurchaseVerifyResponse>(this);	
		}

		public override void Deserialize(string str)
		{
			// Copies Result and ProductID only when decoding succeeds. Otherwise Result keeps its
			// zero value and ProductID stays null.
			IosPurchaseVerifyResponse result = Deserialize<IosPurchaseVerifyResponse>(str);
			if(result != null)
			{
				Result = result.Result;
				ProductID = result.ProductID;
			}
		}
	}
}
