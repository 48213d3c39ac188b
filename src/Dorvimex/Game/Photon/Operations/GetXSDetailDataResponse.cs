/*
 * Defines the protobuf reply to operation code 69. It returns a result code and one
 * CampaignStageExcelEntity. CreateInstanceFromString decodes through a blank instance that
 * Deserialize fills from the temporary decoded object.
 */
using UnityEngine;

using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GetXSDetailDataResponse : ResponseBase 
	{
		[ProtoMember(10)]
		public GameOPResultCode resultCode;

		[ProtoMember(20)]
		public CampaignStageExcelEntity stage;

		private GetXSDetailDataResponse() : base()
		{}

		/// <summary>
		/// Holds the given stage by reference; a null stage is stored as null.
		/// </summary>
		public GetXSDetailDataResponse (
			GameOPResultCode resultCode,
			CampaignStageExcelEntity stage)
		{
			this.resultCode = resultCode;
			this.stage = stage;
		}

		// Should be a static value, represent the Opertion的ID
		public override byte Code 
		{
			get 
			{
				return 69;
			}
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			GetXSDetailDataResponse result = new GetXSDetailDataResponse();
			result.Deserialize(str);

			return result;
		}

		public override string Serialize()
		{
			return Serialize<GetXSDetailDataResponse>(this);	
		}

		public override void Deserialize(string str)
		{
			// On a null decode, stage stays null and resultCode keeps its zero value, since
			// nothing is copied.
			GetXSDetailDataResponse result = Deserialize<GetXSDetailDataResponse>(str);
			if(result != null)
			{
				resultCode = result.resultCode;
				stage = result.stage;
			}
		}
	}
}
