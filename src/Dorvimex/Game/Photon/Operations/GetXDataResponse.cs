/*
 * Wraps an XWholeDatas object as the response for code 70, the same code as GetXDataRequest, and
 * converts it to and from a string through OperationBase.
 */
using Dorvimex.Core.Photon.Operations;
using ProtoBuf;
using Dorvimex.Game.XData;

namespace Dorvimex.Game.Photon.Operations
{
  [ProtoContract]
  public class GetXDataResponse : ResponseBase
  {
    [ProtoMember(10)]
    public XWholeDatas xWholeDatas;

    public override byte Code
    {
      get
      {
        return 70;
      }
    }

    /// <summary>
    /// Starts with an empty XWholeDatas so an instance from CreateInstanceFromString holds a
    /// non-null object even when decoding returns null.
    /// </summary>
    private GetXDataResponse()
    {
      this.xWholeDatas = new XWholeDatas();
    }

    public GetXDataResponse(XWholeDatas xWholeDatas)
    {
      this.xWholeDatas = new XWholeDatas();
      this.xWholeDatas = xWholeDatas;
    }

    public override ResponseBase CreateInstanceFromString(string str)
    {
      GetXDataResponse xdataResponse = new GetXDataResponse();
      xdataResponse.Deserialize(str);
      return xdataResponse;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<GetXDataResponse>(this);
    }

    public override void Deserialize(string str)
    {
      GetXDataResponse serialized = OperationBase.Deserialize<GetXDataResponse>(str);
      if (serialized == null)
        return;
      // Replaces the whole object rather than merging into it.
      this.xWholeDatas = serialized.xWholeDatas;
    }
  }
}
