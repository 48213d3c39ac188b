/*
 * Returns the news list together with a result code. Serialize and Deserialize move both fields to
 * and from a string. CreateInstanceFromString fills a blank instance through Deserialize.
 */
using ProtoBuf;
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// 回傳公告列表
	/// </summary>
	[ProtoContract]
	public class GetNewsResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;
		
		// 回傳公告
		[ProtoMember(20)]
		public List<NewsDBEntity> newsList = new List<NewsDBEntity>();
		
		private GetNewsResponse() {}
		
		public GetNewsResponse(GameOPResultCode result, List<NewsDBEntity> newsList)
		{
			this.result = result;
			this.newsList = newsList;
		}

		
		public override byte Code
		{
			get { return (byte)GameOPCode.GetNewsResponse; }
		}
		
		public override ResponseBase CreateInstanceFromString (string str)
		{
			GetNewsResponse tmpSelf = new GetNewsResponse();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<GetNewsResponse>(this);
		}
		
		public override void Deserialize(string str)
		{
			GetNewsResponse tmpResult = Deserialize<GetNewsResponse>(str);
			// When decoding yields null, the result and list keep their previous values.
			if(tmpResult != null){
				this.result = tmpResult.result;
				this.newsList = tmpResult.newsList;
				
			}
		}

	}
}
