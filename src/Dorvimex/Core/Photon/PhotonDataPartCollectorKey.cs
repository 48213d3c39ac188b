/*
 * Byte-backed key names ID, Data, Part and IsLastPart, numbered 200 through 203.
 */
namespace Dorvimex.Core.Photon
{
    public enum PhotonDataPartCollectorKey : byte
    {
        ID = 200,
        Data = 201,
        Part = 202,
        IsLastPart = 203,
    }
}
