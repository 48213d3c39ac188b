/*
 * Defines the protobuf reply to operation code 4. It returns a GooglePlayPurchaseVerifyResultCode
 * under tag 10 and an OrderID string under tag 20. CreateInstanceFromString decodes into a blank
 * instance whose fields Deserialize sets from the decoded object.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GooglePlayPurchaseVerifyResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GooglePlayPurchaseVerifyResultCode Result;

		[ProtoMember(20)]
		public string OrderID;

		private GooglePlayPurchaseVerifyResponse() : base()
		{}
		
		/// <summary>
		/// Both values are stored unchanged; orderID may be null.
		/// </summary>
		public GooglePlayPurchaseVerifyResponse (GooglePlayPurchaseVerifyResultCode result, string orderID)
		{
			Result = result;
			OrderID = orderID;
		}
		
		// Should be a static value, represent the Opertion的ID
		public override byte Code 
		{
			get 
			{
				return 4;
			}
		}
		
		public override ResponseBase CreateInstanceFromString(string str)
		{
			GooglePlayPurchaseVerifyResponse result = new GooglePlayPurchaseVerifyResponse();
			result.Deserialize(str);
			
			return result;
		}
		
		public override string Serialize()
		{
			return Serialize<GooglePlayPurchaseVerifyResponse>(this);	
		}
		
		public override void Deserialize(string str)
		{
			// If decoding returns null, Result keeps its enum zero value and OrderID stays null.
			GooglePlayPurchaseVerifyResponse result = Deserialize<GooglePlayPurchaseVerifyResponse>(str);
			if(result != null)
			{
				Result = result.Result;
				OrderID = result.OrderID;
			}
		}
	}
}
