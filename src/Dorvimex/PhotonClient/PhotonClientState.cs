namespace Dorvimex.PhotonClient
{
	/// <summary>
	/// The flow of connection is:
	/// 1. Connect to server with invisible(fake) name.
	/// 2. Check game versions.
	/// 3. Login with real name.
	/// 
	/// We use connecting event to separate out.
	/// </summary>
	public enum PhotonClientState : byte
	{
		/// <summary>
		/// Values rise as the connection moves forward through connect, version check and login.
		/// FailToConnect sits at the byte maximum, outside that sequence.
		/// </summary>
		NotConnected = 0,

		/// <summary>
		/// Steps are spaced five or ten apart, so a range check can tell how far along the
		/// connection is.
		/// </summary>
		TryToConnect = 5,
		Connecting = 10,
		Connected = 20,

		VersionChecking = 30,
		VersionChecked = 40,
		
		Logging = 50,
		LoggedIn = 60,

		FailToConnect = 255,
	}
}
