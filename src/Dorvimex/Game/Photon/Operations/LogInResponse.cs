/*
 * Defines the protobuf reply to operation code 2. It returns a GameOPResultCode, a MemberDBEntity
 * and a legacyCode string. CreateInstanceFromString builds a blank instance and lets Deserialize
 * copy all three fields from the decoded temporary.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class LogInResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode Result;

		[ProtoMember(20)]
		public MemberDBEntity memberDbEntity;

		/// <summary>
		/// The initializer makes legacyCode empty for a decoded-into instance. The public
		/// constructor replaces it with its argument, which may be null.
		/// </summary>
		[ProtoMember(30)]
		public string legacyCode = string.Empty;

		// 空構造給Deseializer用的, 一般Client端不這樣作
		private LogInResponse() : base()
		{}

		public LogInResponse (GameOPResultCode result, MemberDBEntity memberDbEntity, string legacyCode)
		{
			this.Result = result;
			this.memberDbEntity = memberDbEntity;
			this.legacyCode = legacyCode;
        }

        // Should be a static value, represent the Opertion的ID
		public override byte Code 
		{
			get 
			{
				return 2;
			}
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			LogInResponse result = new LogInResponse();
			result.Deserialize(str);

			return result;
		}

		public override string Serialize()
		{
			return Serialize<LogInResponse>(this);	
		}

		public override void Deserialize(string str)
		{
			// When decoding yields null, the instance keeps Result at zero, memberDbEntity null
			// and legacyCode as the empty initializer string.
			LogInResponse result = Deserialize<LogInResponse>(str);
			if(result != null)
			{
				this.Result = result.Result;
				this.memberDbEntity = result.memberDbEntity;
				this.legacyCode = result.legacyCode;
			}
		}
	}
}
