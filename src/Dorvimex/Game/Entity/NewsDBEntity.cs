/*
 * Describes a news row with a display sequence, a picture, a target server list and a display time
 * string. Two derived views are built once on first read and then cached: serverKeyList from
 * serverKeys, and displayTimeJudger from displayTime. Changing serverKeys or displayTime after the
 * first read does not refresh those cached views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	[Table("news")]
    public class NewsDBEntity
	{
		private List<Int32> _serverKeyList;
		
		public NewsDBEntity()
		{
		}
		
		[Key]
		[ProtoMember(10)]
		public Int32 key {get;set;}
		
		[ProtoMember(20)]
		public Int32 sequence {get;set;}
		
		[ProtoMember(30)]
		public String serverKeys {get;set;}

		private Object m_serverKeyListLock = new Object();
		public List<Int32> serverKeyList
		{
			get{
				// The list is built inside a lock on first access. Later reads return the same
				// list instance.
				if( _serverKeyList == null)
				{
					lock (m_serverKeyListLock)
					{
						_serverKeyList = new List<Int32>();
						// A null value or "0" means every server. In that case the list takes
						// every serverId from the loaded ServerDataExcelEntity data.
						if(serverKeys == null || serverKeys == "0")
						{
							foreach (ServerDataExcelEntity item in DataWithIDManager<ServerDataExcelEntity, Int32>.Instance.GetList)
							{
								_serverKeyList.Add(item.serverId);
							}
						}
						else
						{
							// Other values are colon-separated ids, so "1:3" becomes [1, 3]. A
							// non-numeric part makes Int32.Parse throw out of the getter.
							String[] strs = serverKeys.Split(':');
							
							foreach (String s in strs)
							{
								int pp = Int32.Parse(s);
								_serverKeyList.Add(pp);
							}
						}
						
					}
				}
				return _serverKeyList;
			}
		}

		[Required]
		[StringLength(500)]
		[ProtoMember(40)]
		public string pic { get; set; }
			
		[Required]
		[ProtoMember(50)]
		[StringLength(1000)]
		public String displayTime {get;set;}
		
		[NotMapped]
		private DateTimeJudger _displayTimeJudger;
		[NotMapped]
		public DateTimeJudger displayTimeJudger{
			get{
				if(_displayTimeJudger == null){
					// The judger is created by DateTimeJudger.convert from the raw displayTime
					// string.
					_displayTimeJudger = DateTimeJudger.convert(displayTime);
				}
				return _displayTimeJudger;
			}
		}
	}
}
