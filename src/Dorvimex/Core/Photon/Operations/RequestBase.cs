using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using System;

namespace Dorvimex.Core.Photon.Operations {
	/// <summary>
	/// Subclasses are expected to add their own protobuf members on top of operationId.
	/// </summary>
	[ProtoBuf.ProtoContract]
  public abstract class RequestBase : OperationBase {
    /// <summary>
    /// 請求代號
    /// </summary>
    public abstract byte Code { get; }

    /// <summary>
    /// 產生新資料物件的函式
    /// </summary>
    /// <returns>產生的函式</returns>
    /// <param name="str">序列化的字串</param>
    public abstract RequestBase CreateInstanceFromString (string str);
    /// <summary>
    /// 此物件的Level約束名稱
    /// </summary>
    /// <value>名稱</value>
    public abstract string levelConstraintName { get; }

    /// <summary>
    /// 相關的Level列表
    /// </summary>
    /// <value>列表</value>
    public abstract List<DorvimexTuple<string, DateTime>> pageList {
      // The list carries a name with a DateTime for each page, as declared by the tuple type.
      get;
      set;
    }
  }
}
