/*
 * Maintains one Photon connection for the game client and carries serialized requests, responses
 * and events over it. A background job polls the peer about every 16 ms and drives the connection
 * through version check and login. Once logged in, it sends queued requests one at a time, lowest
 * operation id first. Outgoing payloads are split into chunks under fixed parameter keys, and
 * incoming responses and events are rebuilt from their chunks per operation id, decoded by
 * factories and dispatched to callbacks registered by result type. Sent requests are kept by id so
 * a failed sequence can be resent, and disconnecting tears down the peer, queue, ordinary
 * callbacks and id counter together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.PhotonClient.Operations;
using ExitGames.Client.Photon;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon;
using System.Threading;
using Dorvimex.Core.Utilities;
using Dorvimex.PhotonClient.Exceptions;

namespace Dorvimex.PhotonClient {
  /// <summary>
  /// Implements IPhotonPeerListener so the peer reports status changes, operation responses and
  /// events back to this object. Those callbacks are raised from inside Peer.Service, which only
  /// the update job calls, so they run on that background thread.
  /// </summary>
  public class DorvimexPhotonClient :
                IPhotonPeerListener {

    /// <summary>
    /// Raised with no arguments when adding a request to the queue throws; the client has already
    /// been disconnected by then.
    /// </summary>
    public delegate void RequestFailedDelegate ();
    public RequestFailedDelegate RequestFailedEvents;

    /// <summary>
    /// Keys under which every outgoing chunk and every incoming response or event chunk carries its
    /// operation id, its payload text, its part index and whether it is the last part.
    /// </summary>
    private const byte OperationIdParameter = 200;
    private const byte SerializedStringParameter = 201;
    private const byte RequestPartParameter = 202;
    private const byte IsLastPartParameter = 203;

    /// <summary>
    /// Given default values in InitializeClient and passed to PhotonPeer.Connect by Initialize. The
    /// update job copies ServerAddress, but not ServerApplication, into a rebuilt instance.
    /// </summary>
    public string ServerAddress { get; set; }
    public string ServerApplication { get; set; }


    /// <summary>
    /// Worker that owns the polling thread. Each pass either rebuilds the client for auto-login
    /// while disconnected, or services the peer, advances the connect, version and login sequence,
    /// and sends at most one queued request.
    /// </summary>
    private class PhotonClientUpdateThreadJob {
      private bool m_isDone;
      private bool m_isFinished;
      private object m_handle = new object();
      private System.Threading.Thread m_thread;

      /// <summary>
      /// Locked on m_handle because the loop reads it on the worker thread while another thread may
      /// set it.
      /// </summary>
      public bool isDone {
        get {
          bool ret;
          lock ( m_handle ) {
            ret = m_isDone;
          }

          return ret;
        }
        set {
          lock ( m_handle ) {
            m_isDone = value;
          }
        }
      }

      /// <summary>
      /// Set only by onFinished after the loop ends through isDone. It stays false when the loop
      /// leaves by the auto-reconnect return or when the thread is aborted.
      /// </summary>
      public bool isFinished {
        get {
          return m_isFinished;
        }
      }

      /// <summary>
      /// The client is passed as the thread start argument and cast back in run; any other object
      /// reaches threadFunction as null.
      /// </summary>
      public virtual void start ( object client ) {
        m_thread = new System.Threading.Thread( run );
        m_thread.Start( client );
      }

      /// <summary>
      /// Stops the worker through Thread.Abort rather than through isDone, so onFinished does not
      /// run.
      /// </summary>
      public virtual void abort () {
        UnityLogger.LogWarning( "Thread: abort" );
        m_thread.Abort();
      }

      /// <summary>
      /// Works directly on the client's private state (m_state, m_requests, m_memberData), taking
      /// m_requestLock around queue work and around the auto-reconnect rebuild.
      /// </summary>
      protected virtual void threadFunction ( DorvimexPhotonClient client ) {
        UnityLogger.LogError( "000 " + isDone );
        while ( isDone == false ) {
          UnityLogger.LogWarning( "001 " + client.m_state + "," + this.GetHashCode() );
          // A client in NotConnected with cached member data is replaced rather than reconnected
          // in place. The old client is disconnected, and Instance is cleared so GetPhotonClient
          // builds a fresh client whose constructor starts its own job. The login settings are
          // copied across, and Initialize opens a new peer.
          if ( client.m_state == PhotonClientState.NotConnected ) {
            lock ( client.m_requestLock ) {
              if ( client.ShouldAutoConnect ) {
                try {
                  // Member data is kept aside, then cleared before anything else. If a later step
                  // throws, the next pass sees ShouldAutoConnect as false and does not try again.
                  MemberDBEntity heldMemberData = client.m_memberData;
                  client.clearAutoConnect();
                  client.Disconnect();
                  Instance = null;
                  DorvimexPhotonClient.GetPhotonClient( client.DeviceType );
                  DorvimexPhotonClient.Instance.ServerAddress = client.ServerAddress;
                  DorvimexPhotonClient.Instance.serverId = client.serverId;
                  DorvimexPhotonClient.Instance.showFirstTutorial = client.showFirstTutorial;
                  DorvimexPhotonClient.Instance.addtionalInfo = client.addtionalInfo;
                  // Restoring the held member data makes ShouldAutoConnect true on the new client,
                  // so its own job sends a LogInRequest once it reaches VersionChecked.
                  DorvimexPhotonClient.Instance.m_memberData = heldMemberData;
                  DorvimexPhotonClient.Instance.Initialize();
                  // Returning ends this job's loop without onFinished; from here only the new
                  // client's job polls.
                  return;
                } catch ( System.Exception ) {

                }
              }
            }
          } else {
            // Service lets Photon send queued outgoing commands and dispatch incoming ones, which
            // is where OnStatusChanged, OnOperationResponse and OnEvent get called.
            if ( client.Peer != null ) {
              try {
                UnityLogger.LogWarning( "002: client.Peer.Service ()" );
                client.Peer.Service();
                UnityLogger.LogWarning( "003: client.Peer.Service ()" );
              } catch ( System.Exception e ) {
                UnityLogger.LogWarning( "SSPC Update Thread: service cause exceptin " + e.ToString() );
                // The type test is exact, so only a ServerConnectionException itself resets the
                // client. OnStatusChanged throws one on encryption failure or a status Exception.
                // Other exceptions are only logged.
                if ( e.GetType() == typeof ( ServerConnectionException ) ) {
                  client.Reset();
                }
              }
            } else {
              // Reached, for example, in the FailToConnect state, since FailToConnect drops the
              // peer through Disconnect; the pass then only logs and continues.
              UnityLogger.LogError( "SSPC Update Thread: Peer disappear." );
            }
            // Connected sends a version check, and SendRequest moves the state to VersionChecking
            // so it is sent once. VersionChecked sends a login when member data is cached, moving
            // the state to Logging. HandleResponse later moves to VersionChecked and LoggedIn.
            // With version checks off or no member data, the step is skipped by setting the next
            // state directly.
            if ( client.m_state == PhotonClientState.Connected ) {
              if ( client.shouldAutoVersionCheck == true ) {
                client.SendRequest( new VersionCheckRequest( client.currentClientVersion, client.DeviceType ), true );
              } else {
                client.m_state = PhotonClientState.VersionChecked;
              }
            } else if ( client.m_state == PhotonClientState.VersionChecked ) {
              if ( client.ShouldAutoConnect ) {
                client.SendRequest( new LogInRequest( client.memberData, client.serverId, client.showFirstTutorial, client.addtionalInfo, client.legacyCode ), true );
              } else {
                client.m_state = PhotonClientState.LoggedIn;
              }
            }
            UnityLogger.LogWarning( "111 count=" + client.m_requests.Count + " ,client.State=" + client.State );
            // Queued requests wait until LoggedIn. The head (lowest id) is removed with
            // ExtractDominating only after SendRequestToServer reports success, so a failed send
            // is retried on the next pass. A null head is discarded so it cannot block the queue.
            lock ( client.m_requestLock ) {
              if ( client.m_requests.Count > 0 ) {
                UnityLogger.LogError( "222 count=" + client.m_requests.Count + " ,client.State=" + client.State );
                if ( client.State == PhotonClientState.LoggedIn ) {
                  UnityLogger.LogError( "333" );
                  OperationBase request = client.m_requests.GetMin();
                  if ( request != null ) {
                    UnityLogger.LogError( "444" );
                    if ( client.SendRequestToServer( request as RequestBase ) == true ) {
                      UnityLogger.LogError( "555" );
                      client.m_requests.ExtractDominating();
                    }
                  } else {
                    UnityLogger.LogError( "666" );
                    client.m_requests.ExtractDominating();
                  }
                }
              }
            }
          }
          // Fixed pause between passes; since one request is sent per pass, the queue drains at
          // most about 62 requests per second.
          System.Threading.Thread.Sleep ( 16 );
        }
        UnityLogger.LogWarning ( "000 On Finish" );
        onFinished ( client );
      }

      /// <summary>
      /// Marks the client disconnected when the loop ends through isDone.
      /// </summary>
      protected virtual void onFinished ( DorvimexPhotonClient client ) {
        client.m_state = PhotonClientState.NotConnected;
        m_isFinished = true;
      }

      private void run ( object client ) {
        threadFunction ( client as DorvimexPhotonClient );
      }
    }

    /// <summary>
    /// Orders operations by operationId alone, so the min-heap yields the lowest id first. Because
    /// GetOperationID counts upward, queued requests leave in the order their ids were issued. A
    /// request resent after a FailSequenceResponse keeps its old id and goes ahead of newer ones.
    /// </summary>
    private class OperationComparer :
              System.Collections.Generic.IComparer< OperationBase > {

      int System.Collections.Generic.IComparer<
                  OperationBase >.Compare (
                  OperationBase a,
                  OperationBase b ) {

        if ( a.operationId > b.operationId ) {
          return 1;
        }

        if ( a.operationId < b.operationId ) {
          return -1;
        }

        return 0;
      }
    }
    /// <summary>
    /// Created and started in InitializeClient, aborted and dropped in Release.
    /// </summary>
    private DorvimexPhotonClient.PhotonClientUpdateThreadJob m_updateThread;

    /// <summary>
    /// Created only by Initialize and set to null by Disconnect and Release; while null, every send
    /// returns false.
    /// </summary>
    private PhotonPeer m_peer;
    public PhotonPeer Peer {
      get {
        return m_peer;
      }
    }

    /// <summary>
    /// Written by the update job, by the Photon callbacks and response handling running on that
    /// same thread, and by public calls such as SendRequest, Disconnect and Initialize.
    /// </summary>
    private PhotonClientState m_state;
    public PhotonClientState State {
      get {
        return m_state;
      }
    }

    /// <summary>
    /// Counts Disconnect statuses received while LoggedIn and is reset to 0 on
    /// EncryptionEstablished. With s_maxDisconnectCount at 2, the first such disconnect only calls
    /// Disconnect and a second reaches FailToConnect.
    /// </summary>
    private int m_disconnectCount = 0;
    private static int s_maxDisconnectCount = 2;

    /// <summary>
    /// Process-wide client; GetPhotonClient creates it on demand and the update job replaces it
    /// during auto-reconnect.
    /// </summary>
    public static DorvimexPhotonClient Instance;

    /// <summary>
    /// Taken from the last LogInRequest or a successful LogInResponse. Non-null means auto-login is
    /// armed. Cleared by Disconnect and clearAutoConnect.
    /// </summary>
    private MemberDBEntity m_memberData;

    public MemberDBEntity memberData {
      get {
        return m_memberData;
      }
    }

    public DorvimexDeviceType DeviceType {
      get {
        return m_deviceType;
      }
    }

    public bool ShouldAutoConnect {
      get {
        return m_memberData != null;
      }
    }

    /// <summary>
    /// Login parameters cached by SendRequest from the last LogInRequest and reused when the update
    /// job sends the automatic login.
    /// </summary>
    public string legacyCode = string.Empty;

    /// <summary>
    /// Null until a full GetAllDataResponse sets it; mercenary and payment responses then patch it
    /// in place.
    /// </summary>
    public PlayerData playerData;
    public int serverId = 0;
    public bool showFirstTutorial = false;
    public List< string > addtionalInfo;

    private DorvimexDeviceType m_deviceType;
    /// <summary>
    /// InitializeClient overwrites this with the core version number, so this initializer value
    /// lasts only until the constructor body runs.
    /// </summary>
    public Version currentClientVersion = new Version(1, 1, 0, 0);
    /// <summary>
    /// When false, the update job skips the version check and treats a fresh connection as
    /// VersionChecked.
    /// </summary>
    public bool shouldAutoVersionCheck = true;

    /// <summary>
    /// Sends one chunk as a Photon operation under the four parameter keys. Returns false without
    /// sending unless the peer exists and reports Connected. An exception from OpCustom is also
    /// turned into false, so callers see only success or failure.
    /// </summary>
    private bool SendRequest (
                  byte code,
                  int id,
                  string data,
                  int part,
                  bool isLastPart,
                  bool sendReliable,
                  byte channelId,
                  bool encrypt ) {
      if ( m_peer != null && m_peer.PeerState == PeerStateValue.Connected ) {
        Dictionary<byte, object> requestParameters = new Dictionary<byte, object>();
        requestParameters.Add( OperationIdParameter, id );
        requestParameters.Add( SerializedStringParameter, data );
        requestParameters.Add( RequestPartParameter, part );
        requestParameters.Add( IsLastPartParameter, isLastPart );

        UnityLogger.LogError ("Before OpCustom "+code);
        bool isSuccess = true;
        try {
          isSuccess = m_peer.OpCustom (
                        code,
                        requestParameters,
                        sendReliable,
                        channelId,
                        encrypt );
        } catch ( System.Exception ){
          isSuccess = false;
        }
        UnityLogger.LogError ("OpCustom "+code+" isSuccess="+isSuccess);

        return isSuccess;
      }

      return false;
    }

    /// <summary>
    /// Records the request by id for a possible resend, attaches and clears the UI page list,
    /// serializes the request, and sends it in chunks of at most OperationBase.OperationMaxLength
    /// characters.
    /// </summary>
    private bool SendRequestToServer (
                  RequestBase request,
                  bool sendReliable = true,
                  byte channelId = 0,
                  bool encrypt = true ) {
      UnityLogger.LogError ("SendRequestToServer "+request.Code);
      if ( m_peer != null && m_peer.PeerState == PeerStateValue.Connected ) {
        // A request sent again under the same id replaces its earlier entry. The entry is added
        // before sending and stays if a chunk fails, so the request remains resendable.
        if ( m_storeOperations.ContainsKey ( request.operationId ) ) {
          m_storeOperations.Remove ( request.operationId );
        }
        m_storeOperations.Add ( request.operationId, request );

        // The page list is cleared right after being taken, so each recorded list goes out with
        // only one request.
        request.pageList = ClickedUIContainer.Instance.GetPageTupleList();
        ClickedUIContainer.Instance.ClearPageTupleList();

        string serializedStr = request.Serialize();

        int partCount = 0;
        bool isSuccess = false;
        // Full-length chunks go with isLastPart false and rising part numbers. With a limit of 100
        // and 250 characters, parts 0 and 1 carry 100 each and part 2 the last 50, marked last.
        // Text of exactly 100 characters, or empty text, goes as a single part 0, because the loop
        // only runs while the length is strictly greater.
        while ( serializedStr.Length > OperationBase.OperationMaxLength ) {
          string tempStr = serializedStr.Substring( 0, OperationBase.OperationMaxLength );
          serializedStr = serializedStr.Substring( OperationBase.OperationMaxLength );
          isSuccess = SendRequest (
                        request.Code,
                        request.operationId,
                        tempStr,
                        partCount,
                        false,
                        sendReliable,
                        channelId,
                        encrypt );
          // Stops at the first failed chunk; chunks already sent are not recalled. From the update
          // job, the request then stays queued and is sent whole again next pass.
          if ( !isSuccess ) {
            return false;
          }
          ++partCount;
        }

        isSuccess = SendRequest (
                      request.Code,
                      request.operationId,
                      serializedStr,
                      partCount,
                      true,
                      sendReliable,
                      channelId,
                      encrypt );

        return isSuccess;
      }

      return false;
    }

    /// <summary>
    /// Login and version-check requests always bypass the queue and move the state machine.
    /// Parse-member and server-status requests are always queued, whatever passQueue says. Other
    /// requests follow passQueue.
    /// </summary>
    public void SendRequest ( RequestBase request, bool passQueue = false ) {
      if ( request.GetType() == typeof ( LogInRequest )
          || request.GetType() == typeof ( VersionCheckRequest ) ) {
        passQueue = true;

        if ( request.GetType() == typeof ( LogInRequest ) ) {
          m_state = PhotonClientState.Logging;

          // Caching the login fields here lets the update job repeat the login after a rebuild,
          // since ShouldAutoConnect depends on m_memberData.
          LogInRequest l = (LogInRequest)request;
          m_memberData = l.member;
          showFirstTutorial = l.isShowFirstTutorial;
          addtionalInfo = l.addtionalInfo;
          serverId = l.serverId;
          legacyCode = l.legacyCode;
        }
        else if ( request.GetType() == typeof ( VersionCheckRequest ) ) {
          m_state = PhotonClientState.VersionChecking;
        }
      }
      else if ( request.GetType() == typeof ( ParseMemeberRequest )
          || request.GetType() == typeof( GetServerStatusRequest) ) {
        passQueue = false;
      }

      // Only requests without an id (int.MinValue) get a new one, so a request resent after
      // FailSequenceResponse keeps its original id. A LogInRequest never gets an id here and goes
      // out with whatever id it already carries.
      if ( request.GetType() != typeof ( LogInRequest ) ) {
        if ( request.operationId == int.MinValue ) {
          request.operationId = GetOperationID();
        }
      }

      // A direct send ignores the result: if the peer is not Connected, the request is neither
      // sent nor recorded. A queued request waits until LoggedIn.
      if ( passQueue == true ) {
        SendRequestToServer ( request );
      } else {
        try {
          lock ( m_requestLock ) {
            m_requests.Add ( request );
          }
        } catch ( Exception ) {
          Disconnect();
          if ( RequestFailedEvents != null
              && RequestFailedEvents.GetInvocationList().Length > 0 ) {
            RequestFailedEvents ();
          }
        }
      }
    }

    /// <summary>
    /// Photon debug output is discarded.
    /// </summary>
    void ExitGames.Client.Photon.IPhotonPeerListener.DebugReturn ( DebugLevel level, string message ) {

    }

    /// <summary>
    /// Rebuilds a server event from its chunks. Codes missing from PhotonEventCode or without a
    /// factory are ignored. Chunks are grouped by operation id in m_eventParts, apart from
    /// responses, so an event and a response with the same id never mix.
    /// </summary>
    void ExitGames.Client.Photon.IPhotonPeerListener.OnEvent ( EventData eventData ) {
      byte code = eventData.Code;
      if ( Enum.IsDefined ( typeof ( PhotonEventCode ), code ) == true ) {
        if ( OperationClient.EventFactory.ContainsKey ( code ) == true ) {
          int operationId = (int)eventData.Parameters[ OperationIdParameter ];
          string serializedStr =
                (string)eventData.Parameters[ SerializedStringParameter ];
          int part = (int)eventData.Parameters[ RequestPartParameter ];
          bool isLast = (bool)eventData.Parameters[ IsLastPartParameter ];
          if ( m_eventParts.ContainsKey ( operationId ) == false ) {
            DataPartCollector dataPart = new DataPartCollector();
            m_eventParts[ operationId ] = dataPart;
          }
          m_eventParts[ operationId ].Insert (
                  code,
                  serializedStr,
                  part,
                  isLast );
          // Once every part has arrived, the factory decodes the joined data and the collector is
          // removed so the id can be reused. The event is then handled on this thread.
          if ( m_eventParts[ operationId ].IsFull == true ) {
            EventBase theEvent =
                    OperationClient.EventFactory[ code ]( m_eventParts[ operationId ].Data );
            m_eventParts.Remove ( operationId );
            HandleEvent ( theEvent );
          }
        }
      }
    }

    /// <summary>
    /// Rebuilds a response the same way as OnEvent does for events. The decoded response also gets
    /// the operation id from the parameters. HandleResponse uses that id to drop the stored
    /// request, and FailSequenceResponse uses it as the start of its resend range.
    /// </summary>
    void ExitGames.Client.Photon.IPhotonPeerListener.OnOperationResponse ( OperationResponse operationResponse ) {
      byte code = operationResponse.OperationCode;
      if ( Enum.IsDefined ( typeof ( PhotonOperationCode ), code ) == true ) {
        if ( OperationClient.ResponseFactory.ContainsKey ( code ) == true ) {
          int operationId = (int)operationResponse.Parameters[ OperationIdParameter ];
          string serializedStr =
                (string)operationResponse.Parameters[ SerializedStringParameter ];
          int part = (int)operationResponse.Parameters[ RequestPartParameter ];
          bool isLast = (bool)operationResponse.Parameters[ IsLastPartParameter ];
          UnityLogger.LogError( "Combine Operation [" + operationId + "] , part=" + part + ", isLast=" + isLast );
          if ( m_responseParts.ContainsKey ( operationId ) == false ) {
            DataPartCollector dataPart = new DataPartCollector();
            m_responseParts[ operationId ] = dataPart;
          }
          m_responseParts[ operationId ].Insert (
                  code,
                  serializedStr,
                  part,
                  isLast );
          if ( m_responseParts[ operationId ].IsFull == true ) {
            ResponseBase theResponse =
                    OperationClient.ResponseFactory[ code ]( m_responseParts[ operationId ].Data );
            theResponse.operationId = operationId;
            m_responseParts.Remove ( operationId );
            HandleResponse ( theResponse );
          }
        }
      }
    }

    /// <summary>
    /// Raised from OnStatusChanged on the update thread, each only when it has at least one
    /// subscriber.
    /// </summary>
    public event System.Action ConnectionEstablishedEvents;
    public event System.Action EncryptionEstablishedEvents;
    public event System.Action TimeoutDisconnectEvents;

    public event System.Action AutoLoginHandler;
    /// <summary>
    /// Raised by FailToConnect.
    /// </summary>
    public event System.Action FailToConnectHandler;

    /// <summary>
    /// Connect starts key exchange, and only EncryptionEstablished sets Connected, which the update
    /// job turns into a version check. Encryption failure and Exception throw
    /// ServerConnectionException out through Peer.Service to the update job, which resets the
    /// client. Queue warnings are ignored. Any other status counts as a lost connection:
    /// FailToConnect before login, Disconnect after.
    /// </summary>
    void ExitGames.Client.Photon.IPhotonPeerListener.OnStatusChanged ( StatusCode statusCode ) {
      UnityLogger.LogError ( "FPC StatusChange:" + statusCode.ToString() );

      switch ( statusCode ) {
        case StatusCode.Connect: {
            if ( ConnectionEstablishedEvents != null
                  && ConnectionEstablishedEvents.GetInvocationList().Length > 0 ) {
              ConnectionEstablishedEvents();
            }
            m_peer.EstablishEncryption();
            break;
          }
        case StatusCode.EncryptionEstablished: {
            m_state = PhotonClientState.Connected;
            if ( EncryptionEstablishedEvents != null
                  && EncryptionEstablishedEvents.GetInvocationList().Length > 0 ) {
              EncryptionEstablishedEvents();
            }
            m_disconnectCount = 0;
            break;
          }
        case StatusCode.EncryptionFailedToEstablish: {
            throw new ServerConnectionException ( "Encryption failed to establish." );
          }
        case StatusCode.TimeoutDisconnect: {
            if ( TimeoutDisconnectEvents != null
                  && TimeoutDisconnectEvents.GetInvocationList().Length > 0 ) {
              TimeoutDisconnectEvents();
            }
            break;
          }
        // Before login, any disconnect counts as a failed connection. After login, the first
        // disconnect only tears the connection down. Since Disconnect sets NotConnected, a later
        // disconnect without a fresh login takes the first branch.
        case StatusCode.Disconnect: {
            if ( m_state != PhotonClientState.LoggedIn ) {
              FailToConnect();
            } else {
              ++m_disconnectCount;
              if ( m_disconnectCount >= s_maxDisconnectCount ) {
                FailToConnect();
              } else {
                Disconnect();
              }
            }
            break;
          }
        case StatusCode.Exception: {
            throw new ServerConnectionException ( "Cannot connect to server." );
          }
        case StatusCode.QueueOutgoingReliableWarning:
        case StatusCode.QueueOutgoingUnreliableWarning:
        case StatusCode.QueueOutgoingAcksWarning:
        case StatusCode.QueueIncomingReliableWarning:
        case StatusCode.QueueIncomingUnreliableWarning:
        case StatusCode.QueueSentWarning: {
            break;
          }
        default: {
            if ( m_state != PhotonClientState.LoggedIn ) {
              FailToConnect();
            } else {
              Disconnect();
            }
            break;
          }
      }
    }

    /// <summary>
    /// Guards m_requests between the update job and SendRequest callers; Release and Reset also
    /// clear the queue under it.
    /// </summary>
    public object m_requestLock = new object();
    /// <summary>
    /// Pending requests, lowest operation id first through OperationComparer; Disconnect replaces
    /// it with a new empty heap.
    /// </summary>
    public MinHeap< OperationBase > m_requests = new MinHeap< OperationBase >( new OperationComparer() );

    /// <summary>
    /// Requests sent to the server, by operation id, kept until a response with that id arrives or
    /// ids are reset. FailSequenceResponse resends from here.
    /// </summary>
    public Dictionary< int, OperationBase > m_storeOperations = new Dictionary< int, OperationBase >();

    /// <summary>
    /// Returns the shared client, creating it with the given device type on first use; later calls
    /// only update the device type.
    /// </summary>
    public static DorvimexPhotonClient GetPhotonClient ( DorvimexDeviceType deviceType ) {
      if ( Instance == null ) {
        Instance = new DorvimexPhotonClient ( deviceType );
      } else {
        Instance.m_deviceType = deviceType;
      }

      return Instance;
    }

    /// <summary>
    /// Starts at int.MinValue, the value that marks a request as having no id, so the first id
    /// issued is int.MinValue + 1.
    /// </summary>
    private int m_operationID = int.MinValue;
    private object m_operationIDLock = new object();
    public int GetOperationID () {
      int operationID;
      lock ( m_operationIDLock ) {
        // At int.MaxValue the counter restarts through cleanOperationIdAndTable: stored operations
        // are forgotten and this call returns int.MinValue itself.
        if ( m_operationID == int.MaxValue ) {
          cleanOperationIdAndTable();
        } else {
          ++m_operationID;
        }
        operationID = m_operationID;
      }

      return operationID;
    }

    /// <summary>
    /// Each stored request's id goes back to int.MinValue, so a later SendRequest gives it a fresh
    /// id from the new sequence. Called by Initialize, Disconnect and FailToConnect, so ids restart
    /// with each connection.
    /// </summary>
    private void cleanOperationIdAndTable(){
      m_operationID = int.MinValue;
      foreach ( var keyValuePair in m_storeOperations ) {
        keyValuePair.Value.operationId = int.MinValue;
      }
      m_storeOperations.Clear();
    }

    /// <summary>
    /// Partial responses and events by operation id, removed when complete; Disconnect, Reset and
    /// Release leave them untouched.
    /// </summary>
    private System.Collections.Generic.Dictionary< int, DataPartCollector > m_responseParts =
                new System.Collections.Generic.Dictionary< int, DataPartCollector >();
    private System.Collections.Generic.Dictionary< int, DataPartCollector > m_eventParts =
                new System.Collections.Generic.Dictionary< int, DataPartCollector >();

    /// <summary>
    /// Constructors are private, so clients are made through GetPhotonClient; each construction
    /// starts its own update job.
    /// </summary>
    private DorvimexPhotonClient () {
      InitializeClient();
    }

    private DorvimexPhotonClient ( DorvimexDeviceType deviceType ) {
      m_deviceType = deviceType;
      InitializeClient();
    }

    /// <summary>
    /// Calls Release to stop any earlier job and peer, then starts a new update job on this client
    /// and initializes OperationClient. No connection is opened here; Initialize does that.
    /// </summary>
    private void InitializeClient () {
      UnityLogger.LogWarning ( "~InitializeClient~" );

      ServerAddress = "127.0.0.1:5055";
      ServerApplication = "Dorvimex.PhotonServer";

      currentClientVersion = CoreDefinitions.DorvimexCoreVersionNumber;

      Release();

      m_updateThread = new DorvimexPhotonClient.PhotonClientUpdateThreadJob();
      m_updateThread.start( this );

      OperationClient.Initialize();
    }

    /// <summary>
    /// Stops the update job and peer if the object is collected.
    /// </summary>
    ~DorvimexPhotonClient () {
      UnityLogger.LogWarning ( "FPC: Deconstructor" );
      Release();
    }

    /// <summary>
    /// Aborts the update job, disconnects the peer, clears the queue and sets NotConnected. Unlike
    /// Disconnect, it keeps member data, callbacks and stored operations. No job polls this client
    /// until InitializeClient runs again.
    /// </summary>
    public void Release () {
      UnityLogger.LogWarning ( "FPC: Release" );
      if ( m_updateThread != null ) {
        m_updateThread.abort();
        m_updateThread = null;
      }
      if ( m_peer != null ) {
        m_peer.Disconnect();
        m_peer = null;
      }
      lock ( m_requestLock ) {
        m_requests.Clear();
      }

      m_state = PhotonClientState.NotConnected;
    }

    /// <summary>
    /// Called by the update job after a ServerConnectionException. Disconnect drops the member
    /// data, so a reset client is not rebuilt automatically.
    /// </summary>
    public void Reset () {
      UnityLogger.LogWarning ( "FPC: Reset" );
      Disconnect();
      lock ( m_requestLock ) {
        m_requests.Clear();
      }
    }

    /// <summary>
    /// Drops the peer and the session: member data (disarming auto-login), the queue, ordinary
    /// callbacks, stored operations and the id counter. Cannot-destroy callbacks survive.
    /// Initialize can reconnect afterwards because the peer is null.
    /// </summary>
    public void Disconnect () {
      UnityLogger.LogWarning ( "FPC: Disconnect" );

      if ( m_peer != null ) {
        m_peer.Disconnect();
        m_peer = null;
      }
      m_memberData = null;
      m_requests = new MinHeap<OperationBase>(new OperationComparer());
      unregisterAllCallback();
      cleanOperationIdAndTable();

      m_state = PhotonClientState.NotConnected;
    }

    /// <summary>
    /// Disconnect has just set NotConnected, so the m_state test passes and FailToConnectHandler
    /// runs whenever it has subscribers. The final state is FailToConnect, which the update job
    /// never turns into a reconnect; Initialize must be called.
    /// </summary>
    private void FailToConnect () {
      Disconnect();
      if ( m_requests.Count > 0 || m_state != PhotonClientState.LoggedIn ) {
        if ( FailToConnectHandler != null
              && FailToConnectHandler.GetInvocationList().Length > 0 ) {
          FailToConnectHandler ();
        }
      }
      m_state = PhotonClientState.FailToConnect;
      cleanOperationIdAndTable();
    }

    /// <summary>
    /// Opens a connection only when no peer exists; while connected, a call only resets ids. The
    /// protocol is TCP only for the exact string TCP and UDP otherwise. A refused Connect goes to
    /// FailToConnect. Otherwise the state stays Connecting until Photon reports Connect and then
    /// EncryptionEstablished.
    /// </summary>
    public void Initialize () {
      UnityLogger.LogWarning ( "FPC: Initialize" );
      cleanOperationIdAndTable();
      if ( m_peer == null ) {
        m_state = PhotonClientState.TryToConnect;
        if ( GameDefinitions.Instance.CONNECTION_TYPE == "TCP" ) {
          m_peer = new PhotonPeer( this, ConnectionProtocol.Tcp );
        } else {
          m_peer = new PhotonPeer( this, ConnectionProtocol.Udp );
        }
        // Photon's DisconnectTimeout is in milliseconds, so this is 10 seconds.
        m_peer.DisconnectTimeout = 10000;

        bool is_success = m_peer.Connect( ServerAddress, ServerApplication );
        if ( is_success == false ) {
          FailToConnect();
        } else {
          m_state = PhotonClientState.Connecting;
        }
      }
    }

    /// <summary>
    /// Keyed by exact type: dispatch looks up each response's or event's runtime type, so a
    /// callback registered for a base type receives nothing. Disconnect discards callbackTable;
    /// cannotDestroyCallbackTable persists.
    /// </summary>
    public Dictionary < Type, List< Delegate > > callbackTable = new Dictionary< Type, List< Delegate > >();
    public Dictionary < Type, List< Delegate > > cannotDestroyCallbackTable = new Dictionary< Type, List< Delegate > >();
    /// <summary>
    /// Adds the callback to the chosen table unless an equal delegate is already there, so
    /// registering the same method on the same target twice has no extra effect.
    /// </summary>
    public void registerCallback < T > ( Action< T > callback, bool cannotDestroy = false ) where T : OperationBase {
      if ( cannotDestroy == true ) {
        if ( cannotDestroyCallbackTable.ContainsKey ( typeof( T ) ) == false ) {
          cannotDestroyCallbackTable.Add ( typeof( T ), new List< Delegate >() );
        }
        if ( cannotDestroyCallbackTable[ typeof( T ) ].Contains ( callback ) == false ) {
          cannotDestroyCallbackTable[ typeof( T ) ].Add ( callback );
        }
      } else {
        if ( callbackTable.ContainsKey ( typeof( T ) ) == false ) {
          callbackTable.Add ( typeof( T ), new List< Delegate >() );
        }
        if ( callbackTable[ typeof( T ) ].Contains ( callback ) == false ) {
          callbackTable[ typeof( T ) ].Add ( callback );
        }
      }
    }

    /// <summary>
    /// Removes every ordinary callback for T; cannot-destroy callbacks for T remain.
    /// </summary>
    public void unregisterCallback < T > () {
      if ( callbackTable.ContainsKey ( typeof( T ) ) == true ) {
        callbackTable.Remove ( typeof( T ) );
      }
    }

    /// <summary>
    /// Removes one equal delegate from the ordinary table only; an emptied list stays in place.
    /// </summary>
    public void unregisterCallback < T > ( Action< T > callback ) {
      if ( callbackTable.ContainsKey ( typeof( T ) ) == true ) {
        if ( callbackTable[ typeof( T ) ].Contains ( callback ) == true ) {
          callbackTable[ typeof( T ) ].Remove ( callback );
        }
      }
    }

    /// <summary>
    /// Replaces only the ordinary table; cannotDestroyCallbackTable is untouched.
    /// </summary>
    public void unregisterAllCallback () {
      callbackTable = new Dictionary <Type, List <Delegate >>();
    }


    public delegate void realPVPSeasonUpdateDelegate ();

    /// <summary>
    /// Runs on the update thread for each fully built response. Resends come first, then the stored
    /// request is dropped and the few state-changing responses are applied. Every matching callback
    /// is queued on DorvimexPhotonClientDelegateHandler rather than called here.
    /// </summary>
    private void HandleResponse ( ResponseBase theResponse ) {
      if ( theResponse.GetType() == typeof ( FailSequenceResponse ) ) {
        var r = (FailSequenceResponse)theResponse;

        // Resends each still-stored request with an id from operationId + 1 through startOPId.
        // With operationId 5 and startOPId 8, ids 6, 7 and 8 are looked up; each one found is
        // removed and passed to SendRequest with its id kept. No callbacks run for this response.
        for ( int i = r.operationId + 1; i <= r.startOPId; i++ ) {
          if ( m_storeOperations.ContainsKey ( i ) ) {
            RequestBase foundRequest = m_storeOperations[ i ] as RequestBase;
            m_storeOperations.Remove ( i );
            SendRequest ( foundRequest );
          }
        }

        return;
      }

      // Any other response completes its request, so that request can no longer be resent.
      if ( m_storeOperations.ContainsKey ( theResponse.operationId ) ) {
        m_storeOperations.Remove ( theResponse.operationId );
      }

      // Branches that only cast leave client state unchanged; their responses still reach the
      // callbacks below.
      if ( theResponse.GetType() == typeof ( SampleResponse ) ) {
        SampleResponse r = (SampleResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( VersionCheckResponse ) ) {
        VersionCheckResponse r = (VersionCheckResponse)theResponse;
        // Only Succeed advances the state; any other result leaves VersionChecking, so the update
        // job sends no login.
        if ( r.Result == VersionCheckResultCode.Succeed ) {
          m_state = PhotonClientState.VersionChecked;
        }
      }
      else if ( theResponse.GetType() == typeof ( LogInResponse ) ) {
        LogInResponse r = (LogInResponse)theResponse;
        // A successful login stores the member data returned by the server, which a later
        // auto-reconnect logs in with. A device-limit result only sets a flag on the delegate
        // handler.
        if ( r.Result.IsGeneralSuccsess () == true ) {
          m_state = PhotonClientState.LoggedIn;
          m_memberData = r.memberDbEntity;
        }
        else if ( r.Result == Game.Utilities.GameOPResultCode.DeviceNumberReachLimit ) {
          DorvimexPhotonClientDelegateHandler.Instance.waitAndRestartAutoDialog = true;
        }
      }
      else if ( theResponse.GetType() == typeof ( GooglePlayPurchaseGetTokenResponse ) ) {
        GooglePlayPurchaseGetTokenResponse r = (GooglePlayPurchaseGetTokenResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( GooglePlayPurchaseVerifyResponse ) ) {
        GooglePlayPurchaseVerifyResponse r = (GooglePlayPurchaseVerifyResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( IosPurchaseVerifyResponse ) ) {
        IosPurchaseVerifyResponse r = (IosPurchaseVerifyResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( GetAllDataResponse ) ) {
        var r = (GetAllDataResponse)theResponse;
        // The snapshot replaces playerData only when the response skipped no data types; a partial
        // response leaves playerData as it was.
        if ( r.ignoreDataType == null || r.ignoreDataType.Count == 0 ) {
          playerData = r.playerData;
        }

        UnityLogger.LogError ("itemDictionary = "+r.playerData.itemDictionary.Count);
        UnityLogger.LogError ("flagTable = "+r.playerData.flagTable.Count );
        UnityLogger.LogError ("serverTime = "+r.playerData.serverTime );
        UnityLogger.LogError ("dailyRecordTable = "+r.playerData.dailyRecordTable.Count );
        UnityLogger.LogError ("paymentRecordTable = "+r.playerData.paymentRecordTable.Count );
      }
      else if ( theResponse.GetType() == typeof ( SellItemsResponse ) ) {
        SellItemsResponse r = (SellItemsResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( CombineItemsResponse ) ) {
        CombineItemsResponse r = (CombineItemsResponse)theResponse;
      }

      else if ( theResponse.GetType() == typeof ( HeroEquipItemResponse ) ) {
        HeroEquipItemResponse r = (HeroEquipItemResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( ConsumeItemsToHeroResponse ) ) {
        ConsumeItemsToHeroResponse r = (ConsumeItemsToHeroResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( HeroStarUpResponse ) ) {
        HeroStarUpResponse r = (HeroStarUpResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( HeroRankUpResponse ) ) {
        HeroRankUpResponse r = (HeroRankUpResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( SummonHeroResponse ) ) {
        SummonHeroResponse r = (SummonHeroResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( HeroEnchantEquipResponse ) ) {
        HeroEnchantEquipResponse r = (HeroEnchantEquipResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( GetMerchantDataResponse ) ) {
        GetMerchantDataResponse r = (GetMerchantDataResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( BuyMerchantItemResponse ) ) {
        BuyMerchantItemResponse r = (BuyMerchantItemResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( PayForRefreshMerchantResponse ) ) {
        PayForRefreshMerchantResponse r = (PayForRefreshMerchantResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( BuyGachaResponse ) ) {
        BuyGachaResponse r = (BuyGachaResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( UseMidasHandResponse ) ) {
        UseMidasHandResponse r = (UseMidasHandResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( BuyEnergyResponse ) ) {
        BuyEnergyResponse r = (BuyEnergyResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( GetDailyBonusResponse ) ) {
        GetDailyBonusResponse r = (GetDailyBonusResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( BackstageLoginResponse ) ) {
        BackstageLoginResponse r = (BackstageLoginResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( SendMailResponse ) ) {
        SendMailResponse r = (SendMailResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( GetMailDataResponse ) ) {
        GetMailDataResponse r = (GetMailDataResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( JoinChatRoomsResponse ) ) {
        JoinChatRoomsResponse r = (JoinChatRoomsResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( LeaveChatRoomsResponse ) ) {
        LeaveChatRoomsResponse r = (LeaveChatRoomsResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( SendChatMessageResponse ) ) {
        SendChatMessageResponse r = (SendChatMessageResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( ChangePlayerPicResponse ) ) {
        ChangePlayerPicResponse r = (ChangePlayerPicResponse)theResponse;
      }

      // Campaign
      else if ( theResponse.GetType() == typeof ( EnterCampaignStageResponse ) ) {
        EnterCampaignStageResponse r = (EnterCampaignStageResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( VictoryCampaignStageResponse ) ) {
        VictoryCampaignStageResponse r = (VictoryCampaignStageResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( SweepCampaignResponse ) ) {
        SweepCampaignResponse r = (SweepCampaignResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( SweepCampaignResponse ) ) {
        SweepCampaignResponse r = (SweepCampaignResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( RefreshCampaignStageQuotaResponse ) ) {
        RefreshCampaignStageQuotaResponse r = (RefreshCampaignStageQuotaResponse)theResponse;
      }
      // Arena
      else if ( theResponse.GetType() == typeof ( StartingArenaResponse ) ) {
        StartingArenaResponse r = (StartingArenaResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( GetArenaOpponentResponse ) ) {
        GetArenaOpponentResponse r = (GetArenaOpponentResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( ArenaStartFightResponse ) ) {
        ArenaStartFightResponse r = (ArenaStartFightResponse)theResponse;
      }
      // Guild
      else if ( theResponse.GetType() == typeof ( CreateGuildResponse ) ) {
        CreateGuildResponse r = (CreateGuildResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( GetGuildInfoByIdResponse ) ) {
        GetGuildInfoByIdResponse r = (GetGuildInfoByIdResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( GetGuildByTypeResponse ) ) {
        GetGuildByTypeResponse r = (GetGuildByTypeResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( GetGuildMemebersResponse ) ) {
        GetGuildMemebersResponse r = (GetGuildMemebersResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( GuildMailAllResponse ) ) {
        GuildMailAllResponse r = (GuildMailAllResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( RequestForJoinGuildResponse ) ) {
        RequestForJoinGuildResponse r = (RequestForJoinGuildResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( AcceptForJoinGuildResponse ) ) {
        AcceptForJoinGuildResponse r = (AcceptForJoinGuildResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( DismissGuildResponse ) ) {
        DismissGuildResponse r = (DismissGuildResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( TransferGuildMasterResponse ) ) {
        TransferGuildMasterResponse r = (TransferGuildMasterResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( ChangeLevelOfGuildMemberResponse ) ) {
        ChangeLevelOfGuildMemberResponse r = (ChangeLevelOfGuildMemberResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( EditGuildInfoResponse ) ) {
        EditGuildInfoResponse r = (EditGuildInfoResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( KickMemberResponse ) ) {
        KickMemberResponse r = (KickMemberResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( LeaveGuildResponse ) ) {
        LeaveGuildResponse r = (LeaveGuildResponse)theResponse;
      }
      // Mercenary
      else if ( theResponse.GetType() == typeof ( AddMercenaryResponse ) ) {
        AddMercenaryResponse r = (AddMercenaryResponse)theResponse;
        // Replaces the hero only if playerData already holds it; unknown heroes are not added.
        if ( r.resultCode == GameOPResultCode.Success
              && r.yourHero != null
              && playerData.heroDictionary.ContainsKey ( r.yourHero.heroId ) ) {
          playerData.heroDictionary[ r.yourHero.heroId ] = r.yourHero;
        }
      }
      else if ( theResponse.GetType() == typeof ( ReturnMercenaryResponse ) ) {
        ReturnMercenaryResponse r = (ReturnMercenaryResponse)theResponse;
        if ( r.resultCode == GameOPResultCode.Success
              && r.yourHero != null
              && playerData.heroDictionary.ContainsKey ( r.yourHero.heroId ) ) {
          playerData.heroDictionary[ r.yourHero.heroId ] = r.yourHero;
        }
      }
      else if ( theResponse.GetType() == typeof ( GetAllMercenaryResponse ) ) {
        GetAllMercenaryResponse r = (GetAllMercenaryResponse)theResponse;
      }
      // Mission
      else if ( theResponse.GetType() == typeof ( FinishMissionResponse ) ) {
        FinishMissionResponse r = (FinishMissionResponse)theResponse;
      }
      // Reward
      else if ( theResponse.GetType() == typeof ( AcceptInviterCodeResponse ) ) {
        AcceptInviterCodeResponse r = (AcceptInviterCodeResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( DonePaymentResponse ) ) {
        DonePaymentResponse r = (DonePaymentResponse)theResponse;
        // Updates the first-payment flag and purchase total, reruns mission checks against the
        // updated data, and replaces the period bonus table only when one is sent.
        if ( playerData != null ) {
          playerData.playerDBEntity.hasFirstPayment = r.newHasFirstPaid;
          playerData.playerDBEntity.totalPurchaseDiamond = r.totalPurchaseDiamond;
          playerData.missionController.recheckAllMission ( playerData );
          if ( r.periodTable != null ) {
            playerData.periodBonusTable = r.periodTable;
          }
        }
      }
      else if ( theResponse.GetType() == typeof ( AcceptGiftCodeResponse ) ) {
        AcceptGiftCodeResponse r = (AcceptGiftCodeResponse)theResponse;
      }
      // TransformOmniToSoulGemResponse
      else if ( theResponse.GetType() == typeof ( TransformOmniToSoulGemResponse ) ) {
        TransformOmniToSoulGemResponse r = (TransformOmniToSoulGemResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( TransformOmniToSoulGemResponse ) ) {
        TransformOmniToSoulGemResponse r = (TransformOmniToSoulGemResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( RaiseSkillLevelResponse ) ) {
        RaiseSkillLevelResponse r = (RaiseSkillLevelResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( BuySkillPointResponse ) ) {
        BuySkillPointResponse r = (BuySkillPointResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( ArenaBuyQuotaResponse ) ) {
        ArenaBuyQuotaResponse r = (ArenaBuyQuotaResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( ArenaRelaseCooldownResponse ) ) {
        ArenaRelaseCooldownResponse r = (ArenaRelaseCooldownResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( StartCheckFarQuestResponse ) ) {
        StartCheckFarQuestResponse r = (StartCheckFarQuestResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( FinishFarQuestResponse ) ) {
        FinishFarQuestResponse r = (FinishFarQuestResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( OpenFarQuestChestResponse ) ) {
        OpenFarQuestChestResponse r = (OpenFarQuestChestResponse)theResponse;
      }
      else if ( theResponse.GetType() == typeof ( RefreshFarQuestResponse ) ) {
        RefreshFarQuestResponse r = (RefreshFarQuestResponse)theResponse;
      }
      // SetGuildDungeonCheckPointResponse
      else if ( theResponse.GetType() == typeof ( SetGuildDungeonCheckPointResponse ) ) {
        SetGuildDungeonCheckPointResponse r = (SetGuildDungeonCheckPointResponse)theResponse;
      }

      // Ordinary callbacks are queued before cannot-destroy ones, each in registration order; null
      // entries are skipped.
      var type = theResponse.GetType();
      if ( callbackTable.ContainsKey ( type ) == true ) {
        foreach ( var theDelegate in callbackTable[ type ] ) {
          if ( theDelegate != null ) {
            DorvimexPhotonClientDelegateHandler.Instance.enqueueResponseDelegate ( theDelegate, theResponse );
          }
        }
      }
      if ( cannotDestroyCallbackTable.ContainsKey ( type ) == true ) {
        foreach ( var theDelegate in cannotDestroyCallbackTable[ type ] ) {
          if ( theDelegate != null ) {
            DorvimexPhotonClientDelegateHandler.Instance.enqueueResponseDelegate ( theDelegate, theResponse );
          }
        }
      }
    }

    /// <summary>
    /// Unlike responses, event callbacks are called right away with DynamicInvoke on the update
    /// thread, ordinary ones first.
    /// </summary>
    private void HandleEvent ( EventBase theEvent ) {
      if ( theEvent.GetType() == typeof ( SampleEvent ) ) {
        SampleEvent e = (SampleEvent)theEvent;
      } else if ( theEvent.GetType() == typeof ( SendChatMessageEvent ) ) {
        SendChatMessageEvent e = (SendChatMessageEvent)theEvent;
      } else if ( theEvent.GetType() == typeof( DuplicatePlayerEvent ) ) {
        DuplicatePlayerEvent e = (DuplicatePlayerEvent)theEvent;
      }

      var type = theEvent.GetType();
      if ( callbackTable.ContainsKey ( type ) == true ) {
        foreach ( var theDelegate in callbackTable[ type ] ) {
          if ( theDelegate != null ) {
            theDelegate.DynamicInvoke ( new object[] { theEvent } );
          }
        }
      }
      if ( cannotDestroyCallbackTable.ContainsKey ( type ) == true ) {
        foreach ( var theDelegate in cannotDestroyCallbackTable[ type ] ) {
          if ( theDelegate != null ) {
            theDelegate.DynamicInvoke ( new object[] { theEvent } );
          }
        }
      }
    }

    /// <summary>
    /// Disarms auto-login without touching the connection; the update job calls it before
    /// rebuilding the client.
    /// </summary>
    public void clearAutoConnect(){
      m_memberData = null;
    }
  }
}
