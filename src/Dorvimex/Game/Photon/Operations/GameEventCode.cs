namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Event codes of the sample operation; each value is the matching PhotonEventCode number.
	/// </summary>
	public enum GameEventCode : byte
	{
		Sample = PhotonEventCode.SampleEvent,
	}
}
