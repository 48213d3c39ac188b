/*
 * Runs an automatic reconnect after a timeout. It checks the bundled client version against the
 * online one and checks the cached server's status in an online server list; if both pass, it logs
 * in again and fetches all player data before loading the game hall. LoadingServerAndVersionFile
 * chains these steps, and each one runs only while errorStatus is None, so the first ErrorHandle
 * call stops the rest. Login results come back through handlers registered on LoginManager. A
 * login failure or a loading timeout restarts the whole sequence, while version or server errors
 * leave only the return-to-start button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using Dorvimex.Game.Entity;

public class TimeoutReconnect_Manager : MonoBehaviour {
	const string SERVER_LIST_NAME		= "_ServerList.txt";

	public Text						txtInformation;
	public Button					btnReturnToStart;
	public Button					btnReLoginToGameHall;

	/// <summary>
	/// Maps server id to status, filled from the online list. It is not cleared between runs, so a
	/// rerun overwrites the ids it sees again and keeps the rest.
	/// </summary>
	Dictionary<int, ServerStatus> serverList		= new Dictionary<int, ServerStatus>();
	int					localClientVersion;
	int					wwwClientVersion;
	
	/// <summary>
	/// Reset to None at the start of each run. The first error recorded halts the remaining steps
	/// of that run.
	/// </summary>
	ReconnectErrorStatus		errorStatus;

	// Use this for initialization
	void Start () {
		LocalizationText[] children = gameObject.GetComponentsInChildren<LocalizationText>(true);
		foreach(LocalizationText child in children){
			if(child!=null){
				child.replaceText();
			}
		}

		StartCoroutine(LoadingServerAndVersionFile());
	}

	//=========================================================================================
	// 自動連線流程
	//=========================================================================================
	IEnumerator LoadingServerAndVersionFile(){
		
		txtInformation.text = PanelContentExcelManager.GetContentText("TOReconnet_Start");
		// Registers the open, close and error callbacks. The error callback treats a loading
		// timeout as a login error and restarts this sequence.
		ClientLoadingSystem.Instance.init(openLoadingAction, closeLoadingAction, errorLoadingAction);

		errorStatus = ReconnectErrorStatus.None;

		//讀取本機Version

		loadLocalData();

		//讀取線上伺服器表
		
		if(errorStatus == ReconnectErrorStatus.None){
			yield return StartCoroutine(loadOnlineServerData());
		}

		//讀取線上Version
		if(errorStatus == ReconnectErrorStatus.None){
			yield return StartCoroutine(GameVersionDataLoading());
		}

		// Worked example: bundled version 12 and online version 13 give GameVersionTooOld. A local
		// parse failure leaves -1, so any non-negative online version also fails here.
		if(errorStatus == ReconnectErrorStatus.None && wwwClientVersion > localClientVersion){
			ErrorHandle(ReconnectErrorStatus.GameVersionTooOld);
		}
		
		if(errorStatus == ReconnectErrorStatus.None){
			// A server id missing from the list is reported as ServerFileError, including when the
			// list download failed and left the list empty. Statuses other than Maintain, Closed
			// and NotActive pass.
			if(serverList.ContainsKey(DataManager.Instance.clientCacheData.serverId)){
				ServerStatus serverStatus = serverList[DataManager.Instance.clientCacheData.serverId];
				
				if(serverStatus == ServerStatus.Maintain || serverStatus == ServerStatus.Closed || serverStatus == ServerStatus.NotActive){
					ErrorHandle_ServerError(serverStatus);				
				}
			}
			else{
				ErrorHandle(ReconnectErrorStatus.ServerFileError);				
			}
		}

		if(errorStatus == ReconnectErrorStatus.None){
			Success_AutoLogin();
		}
	}

	void loadLocalData() {
		var formatDataTableAssetBundlePhone		= Resources.Load<TextAsset>("Param/" + Config.DataServerPlatformText + "/" + Config.GameVersionFileNameWithoutTxt);

		try{
			// A missing asset or non-integer text throws inside the try and yields -1.
			localClientVersion = int.Parse(formatDataTableAssetBundlePhone.text);
		}
		catch(Exception) {
			localClientVersion = -1;
		}
	}

	IEnumerator loadOnlineServerData() {

		//線上伺服器表不讀實體路徑，直接讀網址
		string serverListPath	= Path.Combine(Config.DataServerAddress,SERVER_LIST_NAME);
		
		WWW serverListWWW = new WWW(serverListPath);
		yield return serverListWWW;
		
		// A download error is not reported here. The empty or stale list then fails the server id
		// check in the caller.
		if(serverListWWW.error == null){
			try {
				string text = serverListWWW.text;

				StringReader reader = new StringReader(text);

				while(true){
					string line = reader.ReadLine();

					// Reading stops at the first blank line, so any entries after it are ignored.
					if(line == null || line == string.Empty)break;
					
					string[] strs = line.Split(new char[]{','});
					if(strs.Length > 0){
						try{
							// Each line is read as id,StatusName, e.g. 3,Maintain. A line with a
							// non-numeric id, no second field or an unknown status name is skipped
							// silently, and a repeated id keeps its last value.
							int serverId	= Convert.ToInt32(strs[0]);
							ServerStatus status		= (ServerStatus)Enum.Parse(typeof(ServerStatus), strs[1]);
							if(serverList.ContainsKey(serverId)){
								serverList.Remove(serverId);
							}
							serverList.Add(serverId, status);	
						}
						catch(Exception){

						}
					}
				}
			}
			catch(Exception) {
				ErrorHandle(ReconnectErrorStatus.ServerFileError);
			}
		}
	}
	
	IEnumerator GameVersionDataLoading() {

		//讀取線上Version
		string gameVersionPath	= Path.Combine(Config.DataServerAddress, Config.GameVersionFileName);
		WWW gameVersionWWW = new WWW(gameVersionPath);
		yield return gameVersionWWW;
		if(gameVersionWWW.error == null){
			// Any exception in this block, including one from the version label update, is
			// reported as GameVersionFileError.
			try{
				wwwClientVersion = int.Parse(gameVersionWWW.text);
				
				if(SUI_Manager_New.Instance.currentVersionText != null) {
					SUI_Manager_New.Instance.currentVersionText.text = "(" + DorvimexAssetBundlePatcher_New.Instance.localClientVersion + ")";
				}
			}
			catch(Exception) {
				ErrorHandle(ReconnectErrorStatus.GameVersionFileError);
			}
		}
		else{
			ErrorHandle(ReconnectErrorStatus.GameVersionFileError);
		}
	}


	void Update () {
	
	}

	void Success_AutoLogin(){
		txtInformation.text = PanelContentExcelManager.GetContentText("TOReconnet_Success");
		
		btnReturnToStart.gameObject.SetActive(false);
		btnReLoginToGameHall.gameObject.SetActive(true);

		// Login starts at once, without waiting for the relogin button to be pressed.
		OnClick_btnReLoginToGameHall();
	}

	void ErrorHandle(ReconnectErrorStatus newError){
		errorStatus = newError;
		
		btnReturnToStart.gameObject.SetActive(true);
		btnReLoginToGameHall.gameObject.SetActive(false);
		
		// The message key is the enum name appended to the prefix, e.g.
		// TOReconnet_ServerFileError.
		txtInformation.text = PanelContentExcelManager.GetContentText("TOReconnet_" + newError.ToString());
	}

	void ErrorHandle_ServerError(ServerStatus serverStatus){
		ErrorHandle(ReconnectErrorStatus.ServerError);
		
		// Runs after ErrorHandle, so this status-specific text replaces the generic ServerError
		// message.
		txtInformation.text = PanelContentExcelManager.GetContentText("TOReconnet_ServerError_" + serverStatus.ToString());
	}

	void ErrorHandle_LoginError(LoginErrorStatus loginErrorStatus){
		// Does not set errorStatus, because the restarted sequence resets it itself.
		txtInformation.text = PanelContentExcelManager.GetContentText("TOReconnet_LoginError_" + loginErrorStatus.ToString());

		btnReturnToStart.gameObject.SetActive(false);
		btnReLoginToGameHall.gameObject.SetActive(false);

		// The restarted coroutine runs synchronously up to its first download yield. The
		// unregister below therefore happens before the rerun registers fresh login handlers.
		StartCoroutine(LoadingServerAndVersionFile());

		LoginManager.Instance.unregisterAllResponseCallback();
	}

	//=========================================================================================
	// 按鈕呼叫
	//=========================================================================================
	public void OnClick_btnReturnToStart(){
		ChangeSceneHelper.gotoStartingScene ();
	}

	//=========================================================================================
	// 折衷辦法：把Login功能避免掉(以便正常開啟)
	//=========================================================================================

	void reconnectToServer(){



	}

	public void OnClick_btnReLoginToGameHall(){
		// Handlers are set before login() so that responses reach this object. They are removed
		// again after data loads or after a login error.
		LoginManager.Instance.HandleLogInResponseEvents = HandleLogInResponseEvents;
		LoginManager.Instance.HandleVersionCheckResponseEvents = HandleVersionCheckResponseEvents;
		LoginManager.Instance.HandleGetAllResponseEvents = HandleGetAllResponseEvents;
		LoginManager.Instance.HandleThirdPartyLoginFail = handleThirdPartyLoginError;

		GameOPResultCode error = LoginManager.Instance.login();

		if(error.IsGeneralSuccsess()) {
			// Only a generally successful login call opens the Login loading unit; other result
			// codes do nothing further here.
			ClientLoadingSystem.Instance.startUnitLoading_Specific(true,"Login",LoginManager.Instance.loginRequest,new List<System.Action>(),false);
		}
	}


	public void handleThirdPartyLoginError(string error){
		ClientLoadingSystem.Instance.endUnitLoading("Login");

		if(LoginManager.Instance.memberData.fromType == LoginType.Facebook.ToString()) {
		}

		ErrorHandle_LoginError(LoginErrorStatus.LoginFail);
	}

	public void HandleVersionCheckResponseEvents(VersionCheckResponse response)
	{
		// Major and minor mismatches both show GameVersionTooOld; other results are ignored.
		if(response.Result == VersionCheckResultCode.MajorIncorrect) 
		{
			ErrorHandle(ReconnectErrorStatus.GameVersionTooOld);
		}
		else if(response.Result == VersionCheckResultCode.MinorIncorrect) 
		{
			ErrorHandle(ReconnectErrorStatus.GameVersionTooOld);
		}
	}

	public void HandleLogInResponseEvents(LogInResponse response)
	{
		if(response.Result.IsGeneralSuccsess()) 
		{
			// An empty type set is passed to the request, and the GetData loading unit then tracks
			// it.
			GetAllDataRequest getAllDataRequest = new GetAllDataRequest(new HashSet<PlayerDataType>());
			DorvimexPhotonClient.Instance.SendRequest(getAllDataRequest);

			ClientLoadingSystem.Instance.startUnitLoading_Specific(true,"GetData",getAllDataRequest,new List<System.Action>(),true);
		}
		else {
			ClientLoadingSystem.Instance.endUnitLoading("Login");
			ErrorHandle_LoginError(LoginErrorStatus.LoginFail);
		}
	}

	/// <summary>
	/// Ends the Login unit and applies the received player data, friends and X data. It then
	/// recomputes derived values, drops the login handlers and switches to the game hall.
	/// </summary>
	public void HandleGetAllResponseEvents(GetAllDataResponse response) 
	{
		ClientLoadingSystem.Instance.endUnitLoading("Login");

		DataManager.Instance.setPlayerData(response.playerData);
		DataManager.Instance.friendList = response.friendList;


		// Clearing first keeps X data from an earlier session from mixing with the new set.
		XDataHelper.clearAndInitAll();
		XDataHelper.handleXData(response.xWholeData);

		DataManager.Instance.recomputeAllAfterGetDataFromServer();

		LoginManager.Instance.unregisterAllResponseCallback();

		ChangeSceneHelper.gotoUIGameHall();
	}

	public void openLoadingAction() {
		UI_LoadingPage.Instance.show();
	}

	public void closeLoadingAction() {
		UI_LoadingPage.Instance.hide();
	}

	public void errorLoadingAction() {
		// A loading timeout counts as a login error, which restarts the reconnect sequence.
		ErrorHandle_LoginError(LoginErrorStatus.LoginTimeout);
		UI_LoadingPage.Instance.hide();
	}

}
