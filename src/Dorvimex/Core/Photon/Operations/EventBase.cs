namespace Dorvimex.Core.Photon.Operations {
	/// <summary>
	/// Base for pushed events, and it follows the same pattern as ResponseBase.
	/// </summary>
	[ProtoBuf.ProtoContract]
  public abstract class EventBase : OperationBase {
    /// <summary>
    /// 事件代號
    /// </summary>
    public abstract byte Code { get; }

    /// <summary>
    /// 產生新資料物件的函式
    /// </summary>
    /// <returns>產生的物件</returns>
    /// <param name="str">序列化的字串</param>
    public abstract EventBase CreateInstanceFromString (string str);
  }
}
