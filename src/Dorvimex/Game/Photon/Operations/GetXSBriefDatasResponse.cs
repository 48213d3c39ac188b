/*
 * Defines the protobuf reply to operation code 68. It returns a result code together with lists of
 * CampaignChapterExcelEntity and CampaignStageExcelEntity records. CreateInstanceFromString builds
 * an empty instance and Deserialize swaps in the decoded lists and result code.
 */
using System.Collections.Generic;

using UnityEngine;

using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GetXSBriefDatasResponse : ResponseBase 
	{
		[ProtoMember(10)]
		public GameOPResultCode resultCode;
		
		/// <summary>
		/// The initializer gives a decoded-into or privately constructed instance an empty list.
		/// The public constructor overwrites it with whatever list reference the caller passes,
		/// including null.
		/// </summary>
		[ProtoMember(15)]
		public List<CampaignChapterExcelEntity> chapterList = new List<CampaignChapterExcelEntity>();
		
		[ProtoMember(20)]
		public List<CampaignStageExcelEntity> stageList = new List<CampaignStageExcelEntity>();
		
		private GetXSBriefDatasResponse() : base()
		{}
		
		/// <summary>
		/// The two lists are kept by reference, so the caller and this response share the same list
		/// objects.
		/// </summary>
		public GetXSBriefDatasResponse (
			GameOPResultCode resultCode,
			List<CampaignChapterExcelEntity> chapterList,
			List<CampaignStageExcelEntity> stageList)
        :base()
		{
			this.resultCode = resultCode;
			this.chapterList = chapterList;
			this.stageList = stageList;
		}
		
		// Should be a static value, represent the Opertion的ID
		public override byte Code 
		{
			get 
			{
				return 68;
			}
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			GetXSBriefDatasResponse result = new GetXSBriefDatasResponse();
			result.Deserialize(str);
			
			return result;
		}
		
		public override string Serialize()
		{
			return Serialize<GetXSBriefDatasResponse>(this);	
		}

		public override void Deserialize(string str)
		{
			// Replaces both lists with the decoded ones. When the decode is null, the empty
			// initializer lists and the zero result code remain.
			GetXSBriefDatasResponse result = Deserialize<GetXSBriefDatasResponse>(str);
			if(result != null)
			{
				resultCode = result.resultCode;
				chapterList = result.chapterList;
				stageList = result.stageList;
			}
		}
	}
}
