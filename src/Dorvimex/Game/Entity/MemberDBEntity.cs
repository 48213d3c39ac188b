/*
 * Describes one row of the member table and its protobuf form: a machine code, a login source, an
 * account, and stored info and session text. The info and session properties run both reads and
 * writes through parseEmpty, so they never return null or an empty string.
 */
using System;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity{
	[ProtoContract]
	[Table("member")]
	public class MemberDBEntity{
		public MemberDBEntity(){}
		
		[ProtoMember(10)]
		[Key]
		public Int32 memberKey {get;set;}

		/// <summary>
		/// This flag is serialized but not mapped to a column, so it exists only in memory and in
		/// transport.
		/// </summary>
		[NotMapped]
		[ProtoMember(20)]
		public Boolean isQuickLogin {
			get;set;
		}
		
		[ProtoMember(50)]
		[StringLength(120)]
		public String machineCode {get;set;}
		
		private String _info = string.Empty;
		/// <summary>
		/// The info and session properties carry no ProtoMember attribute, so they stay server-side
		/// and are not part of the protobuf form.
		/// </summary>
		[StringLength(3000)]
		public String info{
			get {
				return parseEmpty(_info);
			} 
			set {
				_info = parseEmpty(value);
			}
		}

		private String _session = string.Empty;
		[StringLength(3000)]
		public String session{
			get {
				return parseEmpty(_session);
			} 
			set {
				_session = parseEmpty(value);
			}
		}

		[ProtoMember(80)]
		[StringLength(50)]
		public String fromType{get;set;}
		
		[ProtoMember(90)]
		[StringLength(200)]
		public String account{get;set;}

		/// <summary>
		/// Both null and "" become the literal "Empty". For this reason the _info field, which
		/// starts as string.Empty, still reads back as "Empty".
		/// </summary>
		private String parseEmpty(string input){
			if(input == null || input == string.Empty){
				return "Empty";
			} else {
				return input;
			}
		}
	}
}
