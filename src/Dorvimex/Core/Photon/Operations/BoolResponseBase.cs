/*
 * Response base that adds a serialized flag telling whether the operation succeeded.
 */
namespace Dorvimex.Core.Photon.Operations {
	[ProtoBuf.ProtoContract]
  public abstract class BoolResponseBase : ResponseBase {
    /// <summary>
    /// 是否成功
    /// </summary>
    [ProtoBuf.ProtoMember (10)]
    public bool Succeed;
  }
}
