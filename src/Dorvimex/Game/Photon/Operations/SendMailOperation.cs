/*
 * Defines the SendMail request, which sends a mail entity, an enum target type and an integer list
 * with the page list under no level constraint, and its response, which returns a success flag and
 * an integer count. Each side rebuilds from a string by creating an empty instance and copying the
 * decoded members into it.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

using ProtoBuf;
using Dorvimex.Core.DataStructures;

using Dorvimex.Game.Utilities;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class SendMailRequest : RequestBase
	{
		[ProtoMember(10)]
		public Dorvimex.Game.Entity.MailDBEntity mail = new Dorvimex.Game.Entity.MailDBEntity();
		/// <summary>
		/// Has no initializer, so until set it holds the enum's zero value.
		/// </summary>
		[ProtoMember(20)]
		public MailTargetType mailTargetType;
		[ProtoMember(30)]
		public List<int> idOrKeyList = new List<int>();

		#region PageListInInheritedClass

		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		#endregion

		private SendMailRequest()
		{
			
		}
		/// <summary>
		/// Keeps all three arguments by reference; a null list is not written and reads back as the
		/// initializer's empty list.
		/// </summary>
		public SendMailRequest(MailDBEntity mail, MailTargetType mailTargetType, List<int> idOrKeyList)
		{
			this.mail = mail;
			this.mailTargetType = mailTargetType;
			this.idOrKeyList = idOrKeyList;
		}

		#region Public_Methods

		public override byte Code
		{
			get{ return (byte)GameOPCode.SendMail; }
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
			SendMailRequest op = new SendMailRequest ();
			op.Deserialize (str);
			return op;
		}
		public override string Serialize ()
		{
			return Serialize<SendMailRequest> (this);
		}
		/// <summary>
		/// Copies mail, target type and the integer list, then the page list; a null decode result
		/// leaves all four unchanged.
		/// </summary>
		public override void Deserialize (string str)
		{
			SendMailRequest op = Deserialize<SendMailRequest> (str);
			if (op != null) {
				this.mail = op.mail;
				this.mailTargetType = op.mailTargetType;
				this.idOrKeyList = op.idOrKeyList;

				this.pageList = op.pageList;
			}
		}

		#endregion
	}

	[ProtoContract]
	public class SendMailResponse : ResponseBase
	{
		[ProtoMember(10)]
		public bool isSuccess;
		[ProtoMember(20)]
		public int recieverCount;

		private SendMailResponse(){
			
		}
		public SendMailResponse(bool isSuccess, int recieverCount)
		{
			this.isSuccess = isSuccess;
			this.recieverCount = recieverCount;
		}
		
		#region Public_Methods

		public override byte Code {
			get{ return (byte)GameOPCode.SendMail; }
		}
		public override ResponseBase CreateInstanceFromString (string str)
		{
			SendMailResponse op = new SendMailResponse ();
			op.Deserialize (str);
			return op;
		}
		public override string Serialize ()
		{
			return Serialize<SendMailResponse> (this);
		}
		/// <summary>
		/// Copies the flag and the count; if the decoded object is null, both keep their current
		/// values.
		/// </summary>
		public override void Deserialize (string str)
		{
			SendMailResponse op = Deserialize<SendMailResponse> (str);
			if (op != null) {
				this.isSuccess = op.isSuccess;
				this.recieverCount = op.recieverCount;
			}
		}
		
		#endregion
	}
}
