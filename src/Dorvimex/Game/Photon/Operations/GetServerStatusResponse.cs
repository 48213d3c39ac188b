/*
 * Defines the protobuf reply to operation code 8. It carries a GameOPResultCode and a dictionary
 * from an int key to ServerStatus. Decoding goes through CreateInstanceFromString and Deserialize,
 * which copies both fields out of the temporary decoded object.
 */
using ProtoBuf;
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GetServerStatusResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		[ProtoMember(20)]
		public Dictionary<int, ServerStatus> serverStatus;

		private GetServerStatusResponse() : base()
		{}

		/// <summary>
		/// Stores the caller's dictionary itself, not a copy, so entries the caller changes before
		/// Serialize runs appear in the encoded message.
		/// </summary>
		public GetServerStatusResponse(GameOPResultCode result, 
		                               Dictionary<int, ServerStatus> serverStatus) : base()
		{
			this.result = result;
			this.serverStatus = serverStatus;
		}

		// Should be a static value, represent the Opertion的ID
		public override byte Code 
		{
			get 
			{
				return 8;
			}
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			GetServerStatusResponse result = new GetServerStatusResponse();
			result.Deserialize(str);

			return result;
		}

		public override string Serialize()
		{
			return Serialize<GetServerStatusResponse>(this);	
		}

		public override void Deserialize(string str)
		{
			// Takes over the decoded dictionary reference. If decoding returns null, serverStatus
			// stays null and result stays at its zero value.
			GetServerStatusResponse result = Deserialize<GetServerStatusResponse>(str);
			if(result != null)
			{
				this.result = result.result;
				this.serverStatus = result.serverStatus;
			}
		}
	}
}
