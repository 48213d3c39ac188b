/*
 * Defines the CreateGiftCode request, carrying two integers, a name, gift items and a string list,
 * and its response, carrying a result code and two integers. Each class rebuilds itself from a
 * string by creating an empty instance and copying every decoded member, including the request's
 * page list, into it.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

using ProtoBuf;
using Dorvimex.Core.DataStructures;

using Dorvimex.Game.Utilities;
using Dorvimex.Core.Photon.Operations;
namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class CreateGiftCodeRequest : RequestBase
	{
		/// <summary>
		/// count and length default to 0 and name to empty; protobuf-net writes no zero integers,
		/// so an unset value and a zero both read back as 0.
		/// </summary>
		[ProtoMember(10)]
		public int count = 0;
		[ProtoMember(20)]
		public int length = 0;
		[ProtoMember(30)]
		public string name = string.Empty;
		[ProtoMember(40)]
		public List<Dorvimex.Game.Entity.ItemDBEntity> giftItems = new List<Dorvimex.Game.Entity.ItemDBEntity>();
		[ProtoMember(50)]
		public List<string> jaonCodeList = new List<string> ();

		#region PageListInInheritedClass

		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		#endregion

		private CreateGiftCodeRequest()
		{
			
		}
		/// <summary>
		/// All reference arguments are kept as given; null lists are left unwritten, and the
		/// receiver then sees the initializers' empty lists.
		/// </summary>
		public CreateGiftCodeRequest(int count, int length, string name, List<Dorvimex.Game.Entity.ItemDBEntity> giftItems, List<string> jaonCodeList)
		{
			this.count = count;
			this.length = length;
			this.name = name;
			this.giftItems = giftItems;
			this.jaonCodeList = jaonCodeList;
		}

		#region Public_Methods

		public override byte Code
		{
			get{ return (byte)GameOPCode.CreateGiftCode; }
		}
		public override string levelConstraintName
		{
			get{ return SubSystemType.NoConstraint.ToString(); }
		}
		public override List<DorvimexTuple<string, DateTime>> pageList
		{
			get { return _pageList; }
			set { _pageList = value; }
		}
		public override RequestBase CreateInstanceFromString (string str)
		{
			CreateGiftCodeRequest op = new CreateGiftCodeRequest ();
			op.Deserialize (str);
			return op;
		}
		public override string Serialize ()
		{
			return Serialize<CreateGiftCodeRequest> (this);
		}
		/// <summary>
		/// Copies the five payload members and then the page list; a member not copied here would
		/// be dropped even though it was decoded.
		/// </summary>
		public override void Deserialize (string str)
		{
			CreateGiftCodeRequest op = Deserialize<CreateGiftCodeRequest> (str);
			if (op != null) {
				this.count = op.count;
				this.length = op.length;
				this.name = op.name;
				this.giftItems = op.giftItems;
				this.jaonCodeList = op.jaonCodeList;
				this.pageList = op.pageList;
			}
		}

		#endregion
	}

	[ProtoContract]
	public class CreateGiftCodeResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode resultCode;
		[ProtoMember(20)]
		public int catrgoryId = 0;
		[ProtoMember(30)]
		public int codeRealCreate = 0;

		private CreateGiftCodeResponse(){
			
		}
		/// <summary>
		/// Stores the three values as given, with no checks on them.
		/// </summary>
		public CreateGiftCodeResponse(GameOPResultCode resultCode, int catrgoryId, int codeRealCreate)
		{
			this.resultCode = resultCode;
			this.catrgoryId = catrgoryId;
			this.codeRealCreate = codeRealCreate;
		}
		
		#region Public_Methods

		public override byte Code {
			get{ return (byte)GameOPCode.CreateGiftCode; }
		}
		public override ResponseBase CreateInstanceFromString (string str)
		{
			CreateGiftCodeResponse op = new CreateGiftCodeResponse ();
			op.Deserialize (str);
			return op;
		}
		public override string Serialize ()
		{
			return Serialize<CreateGiftCodeResponse> (this);
		}
		/// <summary>
		/// Copies the three response members; when the base Deserialize&lt;T&gt; yields null, they
		/// keep their current values.
		/// </summary>
		public override void Deserialize (string str)
		{
			CreateGiftCodeResponse op = Deserialize<CreateGiftCodeResponse> (str);
			if (op != null) {
				this.resultCode = op.resultCode;
				this.catrgoryId = op.catrgoryId;
				this.codeRealCreate = op.codeRealCreate;
			}
		}
		
		#endregion
	}
}
