/*
 * Drives a client login against the chosen server. `login` first checks that a target server and a
 * member record are set. It then either connects at once or first refreshes a Facebook token and
 * connects from the refresh callback. The connect step resets the Photon client, rebinds the three
 * response handlers and sends one `LogInRequest` built from `memberData`, the server id,
 * `addtionalData` and `legacyCode`. Callers must set `targetServer`, `memberData` and the handler
 * delegates before calling `login`, because registration reads the delegate fields at that moment.
 */
using System;
using UnityEngine;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using Dorvimex.Game.Photon.Operations;

public class LoginManager
{
    private static LoginManager mInstance;
    public ServerDataExcelEntity targetServer;
    public MemberDBEntity memberData;
    public List<string> addtionalData;
    public Action<string> HandleThirdPartyLoginFail;
    public Action<LogInResponse> HandleLogInResponseEvents;
    public Action<VersionCheckResponse> HandleVersionCheckResponseEvents;
    public Action<GetAllDataResponse> HandleGetAllResponseEvents;
    public LogInRequest loginRequest;
    public string legacyCode = string.Empty;

    /// <summary>
    /// Created on first access. The constructor is private, so this property is the only way to get
    /// an instance.
    /// </summary>
    public static LoginManager Instance
    {
        get
        {
            if (null == mInstance)
            {
                mInstance = new LoginManager();
            }

            return mInstance;
        }
    }

    private LoginManager()
    {

    }

    /// <summary>
    /// `Success` here means a login attempt was started, not that it worked. The server's answer
    /// arrives later through `HandleLogInResponseEvents`, and a Facebook failure arrives through
    /// `HandleThirdPartyLoginFail`.
    /// </summary>
    public GameOPResultCode login()
    {
        if (targetServer == null)
        {
            return GameOPResultCode.ServerIdNotExist;
        }

        if (memberData == null)
        {
            return GameOPResultCode.InvalidInput;
        }

        // Cleared so that, until `realLogin` sends a new request, this field never refers to an
        // earlier attempt.
        loginRequest = null;

        if (memberData.fromType == LoginType.Quick.ToString())
        {
            realLogin();
            return GameOPResultCode.Success;
        }
        else if (memberData.fromType == LoginType.Facebook.ToString())
        {
            if (FacebookManager.Instance != null && FacebookManager.Instance.isFBLogin)
            {
                FacebookManager.Instance.refreshToken(FacebookRefreshTokenCallback);
            }
            else
            {
                HandleThirdPartyLoginFail(GameOPResultCode.NotExcute.ToString());
            }
            return GameOPResultCode.Success;
        }

        // Any `fromType` other than the two handled names ends here without contacting the server.
        return GameOPResultCode.SystemError;
    }

    /// <summary>
    /// Passes the delegate values the fields hold right now. Assigning a field later does not
    /// change what was registered.
    /// </summary>
    public void registerAllResponseCallback()
    {
        DorvimexPhotonClientWrapper.Instance.registerCallback<LogInResponse>(HandleLogInResponseEvents, false);

        DorvimexPhotonClientWrapper.Instance.registerCallback<VersionCheckResponse>(HandleVersionCheckResponseEvents, false);

        DorvimexPhotonClientWrapper.Instance.registerCallback<GetAllDataResponse>(HandleGetAllResponseEvents, false);
    }

    public void unregisterAllResponseCallback()
    {
        DorvimexPhotonClientWrapper.Instance.unregisterCallback<LogInResponse>(HandleLogInResponseEvents);

        DorvimexPhotonClientWrapper.Instance.unregisterCallback<VersionCheckResponse>(HandleVersionCheckResponseEvents);

        DorvimexPhotonClientWrapper.Instance.unregisterCallback<GetAllDataResponse>(HandleGetAllResponseEvents);
    }

    private void FacebookRefreshTokenCallback(Facebook.Unity.IAccessTokenRefreshResult refreshResult)
    {
        // A null or empty `Error` counts as success. The refreshed token becomes the only entry of
        // `addtionalData`, which is then sent with the request.
        if (refreshResult.Error == null || refreshResult.Error == string.Empty)
        {
            addtionalData = new List<string>();
            addtionalData.Add(FacebookManager.Instance.getUserToken);
            realLogin();
        }
        else
        {
            HandleThirdPartyLoginFail(refreshResult.Error);
        }
    }

    private void realLogin()
    {
        // The client is created on first use. Otherwise the existing one is disconnected before it
        // gets a new address and is initialized again.
        if (DorvimexPhotonClient.Instance == null)
        {
            DorvimexPhotonClient.GetPhotonClient(Config.DeviceType);
        }
        else
        {
            DorvimexPhotonClient.Instance.Disconnect();
        }

        DorvimexPhotonClient.Instance.shouldAutoVersionCheck = true;//退出遊戲後，馬上進入重新check版號
        // Clearing every wrapper callback before adding the three handlers back keeps repeated
        // logins from stacking duplicate registrations.
        DorvimexPhotonClientWrapper.Instance.unregisterAllCallback();

        registerAllResponseCallback();

        DorvimexPhotonClient.Instance.ServerAddress = targetServer.serverIP;

        DorvimexPhotonClient.Instance.Initialize();

        DorvimexPhotonClient.Instance.RequestFailedEvents = DontDestroy.Instance.RequestFailed;

        loginRequest = new LogInRequest(memberData, targetServer.serverId, false, addtionalData,legacyCode);
        DorvimexPhotonClient.Instance.SendRequest(loginRequest, false);
    }

}
