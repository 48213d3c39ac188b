/*
 * Bootstrap object kept across scene loads. Its Awake routes the game's logger to Unity's Debug
 * output and installs the client data factory. The same instance hosts the IAP component, a global
 * canvas with a text label, and the handlers for the login flow. A successful login sends a
 * get-all-data request, and that response then fills DataManager and resets the X data.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Photon;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DontDestroy : MonoBehaviour
{
    private static DontDestroy instance;
    public static DontDestroy Instance
    {
        get
        {
            return instance;
        }
    }
    static GameObject dontDestroyObj = null;
    /// <summary>
    /// Returns true only when it instantiates a new copy from Resources "Prefab/DontDestroy". With
    /// destroyIfExist, the current copy is destroyed immediately first, so a fresh one is made.
    /// Awake records the object too, so a copy placed in a scene counts as existing.
    /// </summary>
    public static bool createIfNotExist(bool destroyIfExist = false)
    {
        if (destroyIfExist && dontDestroyObj != null)
        {
            DestroyImmediate(dontDestroyObj);
        }
        if (dontDestroyObj == null)
        {
            dontDestroyObj = Instantiate(Resources.Load<GameObject>("Prefab/DontDestroy"));
            return true;
        }
        return false;

    }

    public Canvas CanvasInDontDestory;
    public Text txtInDontDestory;

    void Awake()
    {
        instance = this;
        DorvimexLogger.m_logger = Debug.Log;
        DorvimexLogger.m_warnLogger = Debug.LogWarning;
        DorvimexLogger.m_errorLogger = Debug.LogError;
        DontDestroyOnLoad(transform.gameObject);

        dontDestroyObj = this.gameObject;
        //第一個場景開啟常亮
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        //在背景竟然能收到訊息，而原先開在Unity下，在前景則會收到訊息，故加此行
        Application.runInBackground = true;

        DataFactoryBase.setInstance(new ClientDataFactory());
    }

    void Start()
    {
        AppsFlyer.setAppsFlyerKey("APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("APPSFLYER_APP_ID");
        AppsFlyer.init("APPSFLYER_DEV_KEY");
        GoogleAnalyticsV4.instance.LogScreen(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// The component is added and initialised only when it is absent, so later calls with different
    /// payment data leave the first setup in place.
    /// </summary>
    public void initUnityIAPPlugin(List<PaymentExcelEntity> excels)
    {
        UnityIABController unityIAB = this.gameObject.GetComponent<UnityIABController>();
        if (unityIAB == null)
        {
            unityIAB = this.gameObject.AddComponent<UnityIABController>();
            unityIAB.InitializePurchasing(excels);
        }
    }
    public void destroyUnityIAPPlugin()
    {
        UnityIABController unityIAB = this.gameObject.GetComponent<UnityIABController>();
        if (unityIAB != null)
        {
            // The static instance is cleared at once because Destroy only removes the component at
            // the end of the frame.
            UnityIABController.instance = null;
            Destroy(unityIAB);
        }
    }

    /// <summary>
    /// Points the persistent canvas at the new scene's camera; the canvas object must carry a
    /// CanvasAutoAdjust component. The current text is then reapplied through setText.
    /// </summary>
    public void adjustCanvas(Camera camera)
    {
        if (CanvasInDontDestory != null)
        {
            CanvasInDontDestory.worldCamera = camera;
            CanvasAutoAdjust canvasAutoAdjust = CanvasInDontDestory.gameObject.GetComponent<CanvasAutoAdjust>();
            canvasAutoAdjust.adjust();
            if (txtInDontDestory != null)
            {
                setText(txtInDontDestory.text);
            }
        }
    }

    public void setText(string text)
    {
        if (txtInDontDestory != null)
        {
            // Turning the object off and on runs its components' OnDisable and OnEnable before the
            // text is set.
            txtInDontDestory.gameObject.SetActive(false);
            txtInDontDestory.gameObject.SetActive(true);
            txtInDontDestory.text = text;
        }
    }

    /// <summary>
    /// 用來處理HandleAsyncSuccess, HandleAsyncFail, HandleAsyncTimeout事件
    /// </summary>
    public void RequestFailed()
    {
        string message = PanelContentExcelManager.GetContentText("RequestFailedEvents");
        // The reason is stored before the scene change so the disconnect scene can read it. The
        // change is skipped when that scene is already active.
        DataPass.SetParameter(SceneLoadingSystem.COOP_DISCONNECT_REASON, message);
        if (SceneManager.GetActiveScene().name != SceneName.CoopDisconnect.ToString())
        {
            ChangeSceneHelper.gotoCoopDisconnectScene(SceneName.StartingSceneNew);
        }
        if (SceneLoadingSystem.Instance != null)
        {
            SceneLoadingSystem.Instance.coopDisconnectFunc();
        }
    }

    /// <summary>
    /// 接收Response, 處理登入回應的流程，取得GetAllData
    /// </summary>
    /// <param name="response">Response.</param>
    public void HandleLogInResponseEvents(LogInResponse response)
    {
        if (response.Result.IsGeneralSuccsess())
        {
            var op = new GetAllDataRequest(new HashSet<PlayerDataType>());
            DorvimexPhotonClient.Instance.SendRequest(op);
            ClientLoadingSystem.Instance.startUnitLoading_Specific(true, "GetData", op, new List<Action>());
            // A non-empty legacy code wipes every value saved locally in PlayerPrefs.
            if (response.legacyCode != null && response.legacyCode != string.Empty)
            {
                PlayerPrefs.DeleteAll();
            }
        }
        else
        {
            // On failure only the "Login" indicator closes. On success it stays open until
            // HandleGetAllResponseEvents closes it.
            ClientLoadingSystem.Instance.endUnitLoading("Login");
        }
    }

    /// <summary>
    /// 接收Response, 處理取得所有遊戲檔的回應
    /// </summary>
    /// <param name="response">Response.</param>
    public void HandleGetAllResponseEvents(GetAllDataResponse response)
    {
        ClientLoadingSystem.Instance.endUnitLoading("Login");
        DataManager.Instance.setPlayerData(response.playerData);
        DataManager.Instance.friendList = response.friendList;

        // X data is cleared before the response's data is applied, so nothing from an earlier
        // login remains.
        XDataHelper.clearAndInitAll();
        XDataHelper.handleXData(response.xWholeData);
    }

    /// <summary>
    /// 處理版本檢測回應
    /// </summary>
    /// <param name="response">Response.</param>
    public void HandleVersionCheckResponseEvents(VersionCheckResponse response)
    {
        foreach (KeyValuePair<string, byte[]> kv in response.allExcelData)
        {
        }
    }
}
