/*
 * Requests the news list, and carries nothing but the page list. CreateInstanceFromString builds a
 * blank object and Deserialize copies only that list from a decoded copy. Its level constraint
 * name is News.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// 要求公告列表
	/// </summary>
	[ProtoContract]
	public class GetNewsRequest : RequestBase
	{
		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		/// <summary>
		/// CreateInstanceFromString starts from this blank object before decoding into it.
		/// </summary>
		private GetNewsRequest() {}
		
		public GetNewsRequest(int dummy)
		{
		}

		
		public override byte Code
		{
			get { return (byte)GameOPCode.GetNewsRequest; }
		}

		public override string levelConstraintName {
			get {
				// Returns the enum member's name, so renaming News changes the string sent as the
				// constraint.
				return SubSystemType.News.ToString();
			}
		}
		
		
		public override List<DorvimexTuple<string, DateTime>> pageList {
			get {
				return _pageList;
			}
			set {
				_pageList = value;
			}
		}
		
		public override RequestBase CreateInstanceFromString (string str)
		{
			GetNewsRequest tmpSelf = new GetNewsRequest();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<GetNewsRequest>(this);
		}
		
		public override void Deserialize(string str)
		{
			GetNewsRequest tmpResult = Deserialize<GetNewsRequest>(str);
			// A null decode leaves the empty page list created by the field initializer.
			if(tmpResult != null){
				this.pageList = tmpResult.pageList;
			}
		}

	}
}
