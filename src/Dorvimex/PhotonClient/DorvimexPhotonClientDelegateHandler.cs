using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Photon.Operations;

namespace Dorvimex.PhotonClient
{
	/// <summary>
	/// Responses arrive on the client's update thread; their callbacks are queued here and run in
	/// Update, on the engine's main thread, in the order they arrived.
	/// </summary>
	public class DorvimexPhotonClientDelegateHandler : MonoBehaviour
	{
		private static DorvimexPhotonClientDelegateHandler s_instance;
		private static readonly object s_instanceLock = new object();

		public static DorvimexPhotonClientDelegateHandler Instance
		{
			get
			{
				createIfNotExist();
				return s_instance;
			}
		}

		/// <summary>
		/// The handler is an engine object, so it is best made on the main thread, before the
		/// update thread first queues a callback on it.
		/// </summary>
		public static void createIfNotExist()
		{
			lock (s_instanceLock)
			{
				if (s_instance == null)
				{
					GameObject handlerObject = new GameObject("DorvimexPhotonClientDelegateHandler");
					DontDestroyOnLoad(handlerObject);
					s_instance = handlerObject.AddComponent<DorvimexPhotonClientDelegateHandler>();
				}
			}
		}

		/// <summary>
		/// Set when the server turned the login down because the account is in use on too many
		/// devices; the next Update takes the loading error path, whose dialog starts again.
		/// </summary>
		public bool waitAndRestartAutoDialog = false;

		private readonly Queue<KeyValuePair<Delegate, ResponseBase>> m_queue = new Queue<KeyValuePair<Delegate, ResponseBase>>();

		public void enqueueResponseDelegate(Delegate theDelegate, ResponseBase theResponse)
		{
			lock (m_queue)
			{
				m_queue.Enqueue(new KeyValuePair<Delegate, ResponseBase>(theDelegate, theResponse));
			}
		}

		void Update()
		{
			while (true)
			{
				KeyValuePair<Delegate, ResponseBase> next;
				lock (m_queue)
				{
					if (m_queue.Count == 0)
					{
						break;
					}
					next = m_queue.Dequeue();
				}
				next.Key.DynamicInvoke(new object[] { next.Value });
				// Loading units waiting on this response end once its callbacks have run.
				ClientLoadingSystem.Instance.endUnitLoadingByResponse(next.Value);
			}

			if (waitAndRestartAutoDialog)
			{
				waitAndRestartAutoDialog = false;
				ClientLoadingSystem.Instance.failLoading();
			}
		}
	}
}
