// Stand-in for the game's server: listens on 127.0.0.1, joins the parts of each request that the
// client sends (parameters 200 to 203) with the project's DataPartCollector, rebuilds the request
// with its own class, and sends the answer back split into parts of at most PartLength characters,
// then the events the operation raised (the chat message it sends back).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Threading;
using Dorvimex.Core.Photon;
using Dorvimex.Core.Photon.Operations;
using ExitGames.Client.Photon;

namespace StandInServer
{
    public class GameServer
    {
        private readonly ServerSettings m_settings;
        private readonly Dictionary<byte, Func<string, RequestBase>> m_requestFactory = new Dictionary<byte, Func<string, RequestBase>>();
        private TcpListener m_listener;
        private readonly List<TcpClient> m_clients = new List<TcpClient>();

        /// <summary>The operations and the player record they work on.</summary>
        public readonly ServerOperations Operations;

        /// <summary>Longest data part sent in one frame; the client joins the parts again.</summary>
        public int PartLength = OperationBase.OperationMaxLength;

        public int Port { get; private set; }

        public GameServer(ServerSettings settings)
        {
            m_settings = settings;
            Operations = new ServerOperations(settings);
            foreach (Type type in typeof(RequestBase).Assembly.GetTypes())
            {
                if (!type.IsAbstract && !type.IsGenericTypeDefinition && typeof(RequestBase).IsAssignableFrom(type))
                {
                    var prototype = (RequestBase)FormatterServices.GetUninitializedObject(type);
                    m_requestFactory[prototype.Code] = prototype.CreateInstanceFromString;
                }
            }
        }

        public void Start()
        {
            m_listener = new TcpListener(IPAddress.Loopback, m_settings.Port);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            var accept = new Thread(AcceptLoop) { IsBackground = true };
            accept.Start();
        }

        public void Stop()
        {
            m_listener.Stop();
            lock (m_clients)
            {
                foreach (TcpClient client in m_clients)
                {
                    client.Close();
                }
            }
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = m_listener.AcceptTcpClient();
                    lock (m_clients)
                    {
                        m_clients.Add(client);
                    }
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // The listener was stopped.
            }
        }

        private void Serve(TcpClient client)
        {
            var parts = new Dictionary<int, DataPartCollector>();
            try
            {
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                while (true)
                {
                    byte kind, code;
                    Dictionary<byte, object> parameters = Protocol.Read(stream, out kind, out code);
                    if (parameters == null)
                    {
                        break;
                    }
                    if (kind == Protocol.EncryptionRequest)
                    {
                        Protocol.Write(stream, Protocol.EncryptionEstablished, 0, null);
                        continue;
                    }
                    if (kind != Protocol.OperationRequest)
                    {
                        continue;
                    }
                    int operationId = (int)parameters[(byte)PhotonDataPartCollectorKey.ID];
                    if (!parts.ContainsKey(operationId))
                    {
                        parts[operationId] = new DataPartCollector();
                    }
                    DataPartCollector collector = parts[operationId];
                    collector.Insert(code,
                        (string)parameters[(byte)PhotonDataPartCollectorKey.Data],
                        (int)parameters[(byte)PhotonDataPartCollectorKey.Part],
                        (bool)parameters[(byte)PhotonDataPartCollectorKey.IsLastPart]);
                    if (!collector.IsFull)
                    {
                        continue;
                    }
                    parts.Remove(operationId);

                    Func<string, RequestBase> create;
                    if (!m_requestFactory.TryGetValue(code, out create))
                    {
                        Console.WriteLine("Server: no request class has code " + code);
                        continue;
                    }
                    try
                    {
                        RequestBase request = create(collector.Data);
                        ResponseBase response = Operations.Handle(request);
                        if (response != null)
                        {
                            SendResponse(stream, operationId, response);
                        }
                        foreach (EventBase raised in Operations.TakeEvents())
                        {
                            Send(stream, Protocol.Event, raised.Code, -operationId, raised.Serialize());
                        }
                    }
                    catch (Exception e) when (!(e is IOException))
                    {
                        // A request that can't be read or answered is left unanswered; the
                        // connection goes on.
                        Console.WriteLine("Server: operation " + code + " failed: " + e);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                client.Close();
                lock (m_clients)
                {
                    m_clients.Remove(client);
                }
            }
        }

        private void SendResponse(Stream stream, int operationId, ResponseBase response)
        {
            Send(stream, Protocol.OperationResponse, response.Code, operationId, response.Serialize());
        }

        /// <summary>A response or an event, in parts under the operation's id.</summary>
        private void Send(Stream stream, byte kind, byte code, int operationId, string data)
        {
            int partCount = Math.Max(1, (data.Length + PartLength - 1) / PartLength);
            for (int part = 0; part < partCount; part++)
            {
                int start = part * PartLength;
                var parameters = new Dictionary<byte, object>
                {
                    { (byte)PhotonDataPartCollectorKey.ID, operationId },
                    { (byte)PhotonDataPartCollectorKey.Data, data.Substring(start, Math.Min(PartLength, data.Length - start)) },
                    { (byte)PhotonDataPartCollectorKey.Part, part },
                    { (byte)PhotonDataPartCollectorKey.IsLastPart, part == partCount - 1 },
                };
                Protocol.Write(stream, kind, code, parameters);
            }
        }
    }
}
