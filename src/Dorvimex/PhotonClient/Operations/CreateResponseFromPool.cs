using Dorvimex.Core.Photon.Operations;

namespace Dorvimex.PhotonClient.Operations
{
	/// <summary>
	/// Create a single response object from a network data string.
	/// </summary>
	public delegate ResponseBase CreateResponseFromString(string str);
}
