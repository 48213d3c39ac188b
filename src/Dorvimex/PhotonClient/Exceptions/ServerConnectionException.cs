namespace Dorvimex.PhotonClient.Exceptions
{
	/// <summary>
	/// Thrown from the peer callbacks when the connection to the server cannot go on; the update
	/// thread resets the client when it catches one.
	/// </summary>
	public class ServerConnectionException : System.Exception
	{
		public ServerConnectionException(string message) : base(message)
		{
		}
	}
}
