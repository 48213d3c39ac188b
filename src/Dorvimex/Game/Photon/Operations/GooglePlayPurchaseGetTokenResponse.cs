/*
 * Defines the protobuf reply to operation code 3. It carries one string, Token, under tag 10.
 * CreateInstanceFromString creates a blank instance and Deserialize copies Token from the decoded
 * temporary, so a null decode returns an instance whose Token is null.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GooglePlayPurchaseGetTokenResponse : ResponseBase
	{
		[ProtoMember(10)]
		public string Token;

		private GooglePlayPurchaseGetTokenResponse() : base()
		{}
		
		/// <summary>
		/// Stores the string as given, so a null token stays null in the response.
		/// </summary>
		public GooglePlayPurchaseGetTokenResponse (string token)
		{
			Token = token;
		}
		
		// Should be a static value, represent the Opertion的ID
		public override byte Code 
		{
			get 
			{
				return 3;
			}
		}
		
		public override ResponseBase CreateInstanceFromString(string str)
		{
			GooglePlayPurchaseGetTokenResponse result = new GooglePlayPurchaseGetTokenResponse();
			result.Deserialize(str);
			
			return result;
		}
		
		public override string Serialize()
		{
			return Serialize<GooglePlayPurchaseGetTokenResponse>(this);	
		}
		
		public override void Deserialize(string str)
		{
			// Only Token is copied; the decoded object is discarded afterwards.
			GooglePlayPurchaseGetTokenResponse result = Deserialize<GooglePlayPurchaseGetTokenResponse>(str);
			if(result != null)
			{
				Token = result.Token;
			}
		}
	}
}
