using System;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.PhotonClient;

/// <summary>
/// The screens' way to the photon client: it passes each call on to DorvimexPhotonClient.Instance
/// as it stands at the time of the call, since the client is made anew on every reconnect. With no
/// client yet, registering reports false and the other calls do nothing.
/// </summary>
public class DorvimexPhotonClientWrapper
{
	private static readonly DorvimexPhotonClientWrapper s_instance = new DorvimexPhotonClientWrapper();
	public static DorvimexPhotonClientWrapper Instance { get { return s_instance; } }

	private DorvimexPhotonClientWrapper()
	{
	}

	public void SendRequest(RequestBase request, bool passQueue = false)
	{
		if (DorvimexPhotonClient.Instance != null)
		{
			DorvimexPhotonClient.Instance.SendRequest(request, passQueue);
		}
	}

	public bool registerCallback<T>(Action<T> callback, bool cannotDestroy = false) where T : OperationBase
	{
		if (DorvimexPhotonClient.Instance == null)
		{
			return false;
		}
		// Responses reach their callbacks through the delegate handler, made here on the caller's
		// thread.
		DorvimexPhotonClientDelegateHandler.createIfNotExist();
		DorvimexPhotonClient.Instance.registerCallback<T>(callback, cannotDestroy);
		return true;
	}

	public void unregisterCallback<T>(Action<T> callback)
	{
		if (DorvimexPhotonClient.Instance != null)
		{
			DorvimexPhotonClient.Instance.unregisterCallback<T>(callback);
		}
	}

	public void unregisterAllCallback()
	{
		if (DorvimexPhotonClient.Instance != null)
		{
			DorvimexPhotonClient.Instance.unregisterAllCallback();
		}
	}

	/// <summary>
	/// Whether a removable callback for responses of type T is registered.
	/// </summary>
	public bool checkCallExist<T>()
	{
		return DorvimexPhotonClient.Instance != null
			&& DorvimexPhotonClient.Instance.callbackTable.ContainsKey(typeof(T))
			&& DorvimexPhotonClient.Instance.callbackTable[typeof(T)].Count > 0;
	}
}
