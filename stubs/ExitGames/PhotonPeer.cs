// Stand-in for the Photon client library's peer (ExitGames.Client.Photon): connects over TCP to
// "host:port", sends operations as frames of Protocol, and hands statuses, responses and events
// to its listener from Service(), on the caller's thread.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte
    {
        Udp,
        Tcp,
    }

    public enum DebugLevel : byte
    {
        ERROR,
    }

    public enum PeerStateValue : byte
    {
        Disconnected,
        Connecting,
        Connected,
    }

    public enum StatusCode
    {
        Connect,
        Disconnect,
        Exception,
        TimeoutDisconnect,
        EncryptionEstablished,
        EncryptionFailedToEstablish,
        QueueOutgoingReliableWarning,
        QueueOutgoingUnreliableWarning,
        QueueOutgoingAcksWarning,
        QueueIncomingReliableWarning,
        QueueIncomingUnreliableWarning,
        QueueSentWarning,
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters;
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters;
    }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    public class PhotonPeer
    {
        private readonly IPhotonPeerListener m_listener;
        private readonly Queue<Action> m_incoming = new Queue<Action>();
        private TcpClient m_client;
        private NetworkStream m_stream;
        private volatile bool m_closed;

        /// <summary>Milliseconds allowed for the connection to open.</summary>
        public int DisconnectTimeout = 10000;

        public PeerStateValue PeerState { get; private set; }

        /// <summary>
        /// protocolType is ignored and every connection is TCP, where Photon picks UDP or TCP by
        /// this argument.
        /// </summary>
        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            m_listener = listener;
        }

        /// <summary>
        /// Starts connecting to "host:port" and returns whether the address could be used; the
        /// outcome arrives as a status through Service().
        /// </summary>
        public bool Connect(string serverAddress, string applicationName)
        {
            // applicationName is ignored, where Photon sends it to pick the server application.
            int colon = serverAddress == null ? -1 : serverAddress.LastIndexOf(':');
            int port;
            if (colon <= 0 || !int.TryParse(serverAddress.Substring(colon + 1), out port))
            {
                return false;
            }
            string host = serverAddress.Substring(0, colon);
            PeerState = PeerStateValue.Connecting;
            m_closed = false;
            var thread = new Thread(() => Run(host, port));
            thread.IsBackground = true;
            thread.Start();
            return true;
        }

        private void Run(string host, int port)
        {
            try
            {
                m_client = new TcpClient();
                IAsyncResult connecting = m_client.BeginConnect(host, port, null, null);
                if (!connecting.AsyncWaitHandle.WaitOne(DisconnectTimeout))
                {
                    m_client.Close();
                    Lost(StatusCode.TimeoutDisconnect);
                    return;
                }
                m_client.EndConnect(connecting);
                m_client.NoDelay = true;
                m_stream = m_client.GetStream();
                PeerState = PeerStateValue.Connected;
                Enqueue(() => m_listener.OnStatusChanged(StatusCode.Connect));

                while (true)
                {
                    byte kind, code;
                    Dictionary<byte, object> parameters = Protocol.Read(m_stream, out kind, out code);
                    if (parameters == null)
                    {
                        break;
                    }
                    if (kind == Protocol.OperationResponse)
                    {
                        var response = new OperationResponse { OperationCode = code, Parameters = parameters };
                        Enqueue(() => m_listener.OnOperationResponse(response));
                    }
                    else if (kind == Protocol.Event)
                    {
                        var eventData = new EventData { Code = code, Parameters = parameters };
                        Enqueue(() => m_listener.OnEvent(eventData));
                    }
                    else if (kind == Protocol.EncryptionEstablished)
                    {
                        Enqueue(() => m_listener.OnStatusChanged(StatusCode.EncryptionEstablished));
                    }
                }
            }
            catch (Exception e)
            {
                if (!m_closed)
                {
                    Enqueue(() => m_listener.DebugReturn(DebugLevel.ERROR, e.Message));
                }
            }
            Lost(StatusCode.Disconnect);
        }

        /// <summary>A connection closed by the other side or never opened ends in a Disconnect.</summary>
        private void Lost(StatusCode statusCode)
        {
            if (m_closed)
            {
                return;
            }
            PeerState = PeerStateValue.Disconnected;
            Enqueue(() => m_listener.OnStatusChanged(statusCode));
            if (statusCode != StatusCode.Disconnect)
            {
                Enqueue(() => m_listener.OnStatusChanged(StatusCode.Disconnect));
            }
        }

        private void Enqueue(Action action)
        {
            lock (m_incoming)
            {
                m_incoming.Enqueue(action);
            }
        }

        /// <summary>
        /// Delivers everything received before the call to the listener (what arrives meanwhile
        /// waits for the next call); nothing more once the listener has called Disconnect.
        /// </summary>
        public void Service()
        {
            int count;
            lock (m_incoming)
            {
                count = m_incoming.Count;
            }
            while (!m_closed && count-- > 0)
            {
                Action next;
                lock (m_incoming)
                {
                    if (m_incoming.Count == 0)
                    {
                        return;
                    }
                    next = m_incoming.Dequeue();
                }
                next();
            }
        }

        /// <summary>
        /// No key exchange takes place and nothing is encrypted afterwards, unlike Photon, which
        /// sets up encryption keys with the server here.
        /// </summary>
        public bool EstablishEncryption()
        {
            return Send(Protocol.EncryptionRequest, 0, null);
        }

        /// <summary>
        /// The frame is written at once, and sendReliable, channelId and encrypt are ignored, where
        /// Photon queues the operation until Service or SendOutgoingCommands sends it.
        /// </summary>
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId, bool encrypt)
        {
            return Send(Protocol.OperationRequest, customOpCode, customOpParameters);
        }

        private bool Send(byte kind, byte code, Dictionary<byte, object> parameters)
        {
            if (PeerState != PeerStateValue.Connected)
            {
                return false;
            }
            try
            {
                Protocol.Write(m_stream, kind, code, parameters);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Disconnect()
        {
            // Unlike Photon, which reports StatusCode.Disconnect to the listener after this call,
            // here m_closed stops Service and Lost, so no status reports this disconnect.
            m_closed = true;
            PeerState = PeerStateValue.Disconnected;
            if (m_client != null)
            {
                m_client.Close();
            }
        }
    }
}
