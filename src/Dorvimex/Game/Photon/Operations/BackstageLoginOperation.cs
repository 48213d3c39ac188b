/*
 * Defines the BackstageLogin request, which sends a password string with the page list under no
 * level constraint, and its response, which returns a success flag, a server list and three
 * integer lists. Deserialize on each side copies the decoded members into this instance, so a
 * field left out of that copy is lost even if it is on the wire.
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
	public class BackstageLoginRequest : RequestBase
	{
		/// <summary>
		/// Defaults to an empty string; a null password is not written, so the receiver reads back
		/// the empty default instead of null.
		/// </summary>
		[ProtoMember(10)]
        public string backstagePassword = string.Empty;

		#region PageListInInheritedClass

		[ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		#endregion

		private BackstageLoginRequest()
		{

		}
        public BackstageLoginRequest(string backstagePassword)
		{
            this.backstagePassword = backstagePassword;
		}

		#region Public_Methods

		public override byte Code
		{
			get{ return (byte)GameOPCode.BackstageLogin; }
		}
		/// <summary>
		/// Returns the NoConstraint enum name, unlike the arena requests that return ArenaPage.
		/// </summary>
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
			BackstageLoginRequest op = new BackstageLoginRequest ();
			op.Deserialize (str);
			return op;
		}
		public override string Serialize ()
		{
			return Serialize<BackstageLoginRequest> (this);
		}
		public override void Deserialize (string str)
		{
			BackstageLoginRequest op = Deserialize<BackstageLoginRequest> (str);
			if (op != null) {
                this.backstagePassword = op.backstagePassword;
				this.pageList = op.pageList;
			}
		}

		#endregion
	}

	[ProtoContract]
	public class BackstageLoginResponse : ResponseBase
	{
		/// <summary>
		/// Has no initializer, so an instance read with no tag 10 reports false.
		/// </summary>
		[ProtoMember(10)]
        public bool isSuccess;
        [ProtoMember(20)]
        public List<Dorvimex.Game.Entity.ServerDBEntity> serverDBLsit = new List<Dorvimex.Game.Entity.ServerDBEntity>();

		[ProtoMember(40)]
		public List<int> legendCount = new List<int>();
		[ProtoMember(50)]
		public List<int> normalCount = new List<int>();
		[ProtoMember(60)]
		public List<int> notInArenaCount = new List<int>();

		private BackstageLoginResponse(){
			
		}
        /// <summary>
        /// Stores the success flag, server list and the three count lists by reference; changes
        /// made to those lists before Serialize are sent.
        /// </summary>
        public BackstageLoginResponse(bool isSuccess, List<Dorvimex.Game.Entity.ServerDBEntity> serverDBLsit, List<Dorvimex.Game.Entity.PlayerArenaData> gateKeeperData, List<int> legendCount, List<int> normalCount, List<int> notInArenaCount)
		{
            this.isSuccess = isSuccess;
            this.serverDBLsit = serverDBLsit;
            this.legendCount = legendCount;
            this.normalCount = normalCount;
            this.notInArenaCount = notInArenaCount;
		}
		
		#region Public_Methods

		public override byte Code {
			get{ return (byte)GameOPCode.BackstageLogin; }
		}
		public override ResponseBase CreateInstanceFromString (string str)
		{
			BackstageLoginResponse op = new BackstageLoginResponse ();
			op.Deserialize (str);
			return op;
		}
		public override string Serialize ()
		{
			return Serialize<BackstageLoginResponse> (this);
		}
		/// <summary>
		/// Copies the success flag, server list and all three count lists; they keep their current
		/// values only when the base Deserialize&lt;T&gt; yields null.
		/// </summary>
		public override void Deserialize (string str)
		{
			BackstageLoginResponse op = Deserialize<BackstageLoginResponse> (str);
			if (op != null) {
                this.isSuccess = op.isSuccess;
                this.serverDBLsit = op.serverDBLsit;

				this.legendCount = op.legendCount; 
				this.normalCount = op.normalCount; 
				this.notInArenaCount = op.notInArenaCount; 
            }
		}
		
		#endregion
	}
}
