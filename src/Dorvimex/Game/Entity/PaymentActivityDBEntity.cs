/*
 * Stores a player's progress in the server's current payment activity, both in the
 * payment_activity table and in protobuf messages. Create builds a row for a player and hands it
 * to Reset. Reset copies the activity id and both sub ids from ServerDBEntity, sets the situation
 * and parameter text to the "-" placeholder, and stamps today's date. Reset can be called again on
 * an existing row.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dorvimex.Core.Photon.Operations;
using ProtoBuf;

namespace Dorvimex.Game.Entity {
  [Table ("payment_activity")]
  [ProtoBuf.ProtoContract]
  public class PaymentActivityDBEntity {
    public PaymentActivityDBEntity () { }

    [Key]
    public int key { get; set; }

		[ForeignKey("playerKey")]
		public PlayerDBEntity player { get; set;}
		/// <summary>
		/// Foreign key column for player. It has no protobuf member, so messages do not carry the
		/// owner.
		/// </summary>
		public int playerKey {get;set;}
        
    /// <summary>
    /// 此付款活動的ID
    /// </summary>
    [ProtoMember(10)]
    [Required]
    public int paymentActivityId { get; set; }
    
    /// <summary>
    /// 此付款活動的主ID
    /// </summary>
    [ProtoMember(20)]
    [Required]
    [StringLength (6)]
    public string paymentActivityMainId { get; set; }
    

    [ProtoMember(30)]
    [Required]
    [StringLength(6)]
    public string paymentActivitySubId { get; set; }
    
    /// <summary>
    /// 紀錄各項活動是否已經完成
    /// </summary>
    [ProtoMember(40)]
    [Required]
    [StringLength (100)]
    public string activitySituation { get; set; }
    
    [Required]
    [ProtoMember(50)]
    [StringLength (100)]
    public string activityParam { get; set; }

    [Required]
    [ProtoMember(60)]
    public DateTime paymentActivityExcuteDate { get; set; }

    /// <summary>
    /// 建立新的付款活動資料
    /// </summary>
    /// <returns>新建立的付款活動資料</returns>
    /// <param name="playerKey">玩家的索引值</param>
    /// <param name="serverData">目前伺服器的資料</param>
    public static PaymentActivityDBEntity Create (int playerKey, ServerDBEntity serverData) {
      PaymentActivityDBEntity output = new PaymentActivityDBEntity ();
      output.playerKey = playerKey;
      // All field setup happens in Reset, so new rows and reset rows get the same values;
      // serverData must not be null.
      output.Reset (serverData);
      return output;
    }

    /// <summary>
    /// 重設付款活動
    /// </summary>
    public void Reset (ServerDBEntity serverData) {
      paymentActivityId = serverData.paymentActivityId;
      paymentActivityMainId = serverData.paymentActivityMainId;
      paymentActivitySubId = serverData.paymentActivitySubId;
      // These strings are Required, which rejects empty strings, so "-" marks "nothing yet".
      // ActivitySituation.parseToActivitySituationList reads "-" as an empty dictionary because it
      // has no colon.
      activitySituation = "-";
      activityParam = "-";
      // Only the date is kept, with the time set to midnight local time.
      paymentActivityExcuteDate = DateTime.Now.Date;
    }
  }

}
