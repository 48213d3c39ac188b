namespace Dorvimex.Core.Photon.Operations {
	/// <summary>
	/// Base for server replies; Code identifies the reply type.
	/// </summary>
	[ProtoBuf.ProtoContract]
  public abstract class ResponseBase : OperationBase {
    /// <summary>
    /// 回應代號
    /// </summary>
    public abstract byte Code { get; }

    /// <summary>
    /// 產生新資料物件的函式
    /// </summary>
    /// <returns>產生的物件</returns>
    /// <param name="str">序列化的字串</param>
    public abstract ResponseBase CreateInstanceFromString (string str);
  }
}
