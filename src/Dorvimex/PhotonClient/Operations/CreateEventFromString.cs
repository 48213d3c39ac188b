using Dorvimex.Core.Photon.Operations;

namespace Dorvimex.PhotonClient.Operations
{
	/// <summary>
	/// Create a single event object from a network data string.
	/// </summary>
	public delegate EventBase CreateEventFromString(string str);
}
