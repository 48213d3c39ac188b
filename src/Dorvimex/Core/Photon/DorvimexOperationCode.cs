namespace Dorvimex.Core.Photon
{
	/// <summary>
	/// Operation codes named after the request and response classes; each value is the matching
	/// PhotonOperationCode number, so a request and its response share one code.
	/// </summary>
	public enum DorvimexOperationCode : byte
	{
		Sample = 0,
		VersionCheck = 1,
		ResumeDiamond = 206,
		ResumeItem = 207,
		UpdatePayload = 209,
	}
}
