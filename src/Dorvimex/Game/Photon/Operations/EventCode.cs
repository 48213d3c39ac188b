namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Event codes named after the event classes; each value is the matching PhotonEventCode
	/// number, which the client checks an incoming event against.
	/// </summary>
	public enum EventCode : byte
	{
		RealPVPSeasonUpdate = PhotonEventCode.RealPVPSeasonUpdateOperation,
	}
}
