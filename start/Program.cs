// The start program: it plays the engine's part for the game's scenes. The engine would build each scene from
// its file and each prefab from its asset; here each scene name the game loads gets a builder that makes its
// manager and the objects its fields need (the game's own classes), the prefabs the game loads from Resources/
// are built the same way, and frames run until the flow the start scene begins is done. The program plays the
// player's clicks on the start screen (the announcement's confirm, quick start, start game).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Program
{
	// How long the flow may take in real time before the program gives up.
	const double TIME_LIMIT_SECONDS = 90;

	static readonly Assembly s_game = typeof(UI_PrefabLoader).Assembly;

	/// <summary>
	/// Usage: Start [server address "host:port"]. Ends the process with Run's code at once, as the engine's
	/// player quits: the client's network thread would keep it alive, and aborting it (Environment.Exit) midway
	/// through building a serializer ends in an unhandled exception.
	/// </summary>
	public static void Main(string[] args)
	{
		int code = Run(args.Length > 0 ? args[0] : null);
		Console.Out.Flush();
		exit(code);
	}

	[DllImport("libc", EntryPoint = "_exit")]
	static extern void exit(int code);

	/// <summary>
	/// Runs the game from the start scene to the game hall. serverAddress ("host:port"), when given, takes the
	/// place of the servers' address from the server table. Returns 0 when the hall shows the player's
	/// data, 1 when the game took an error path, 2 when the flow stopped.
	/// </summary>
	public static int Run(string serverAddress = null)
	{
		UI_PrefabLoader.Laid = layout;
		registerScenes();
		registerPrefabs();
		registerCommon();
		registerCampaign();
		registerStages();
		registerHeroes();
		registerShop();
		registerPvP();
		registerRooms();
		registerSocial();

		// The data server the patcher reads is a folder beside the program, and the device's language is one
		// the tables ship (a device keeps the one it has).
		Config.DataServerAddressFormat = Path.Combine(Application.dataPath, "DataServer") + "/";
		if (PlayerPrefs.HasKey("language") == false)
		{
			PlayerPrefs.SetString("language", "en");
		}

		SceneManager.LoadScene(SceneName.StartingSceneNew.ToString());

		string lastScene = null;
		string lastState = null;
		string lastHallState = null;
		bool clickedStart = false;
		DateTime until = DateTime.Now.AddSeconds(TIME_LIMIT_SECONDS);
		while (DateTime.Now < until)
		{
			Engine.RunFrame();
			Thread.Sleep(10);

			string scene = SceneManager.GetActiveScene().name;
			if (scene != lastScene)
			{
				Console.WriteLine("scene: " + scene);
				lastScene = scene;
			}

			// The tables are loaded and the patcher is about to ask the servers for their status.
			DorvimexAssetBundlePatcher_New patcher = DorvimexAssetBundlePatcher_New.Instance;
			if (serverAddress != null && patcher != null && patcher.patcherState == AssetBundlePatcherState_New.AssetBundleStartLoading)
			{
				foreach (ServerDataExcelEntity server in ServerDataExcelEntity.Instance.GetList)
				{
					server.serverIP = serverAddress;
				}
			}

			if (scene == SceneName.StartingSceneNew.ToString() && SUI_Manager_New.Instance != null)
			{
				SUI_Manager_New manager = SUI_Manager_New.Instance;
				string state = manager.state.ToString();
				if (state != lastState)
				{
					Console.WriteLine("state: " + state);
					lastState = state;
				}

				if (manager.state == SUI_Manager_State.HandlingError || (clickedStart && isShown(UI_RealConfirmOnlyPopUp.Instance)))
				{
					UI_RealConfirmOnlyPopUp popUp = UI_RealConfirmOnlyPopUp.Instance;
					Console.WriteLine("error (" + manager.errorType + "): " + popUp.txtTitle.text + ": " + popUp.txtContent.text);
					return 1;
				}

				if (manager.state == SUI_Manager_State.LoginPanel && clickedStart == false)
				{
					clickedStart = playLoginClicks(manager);
				}
			}
			else if (scene == SceneName.GameHall.ToString() && UI_MainUIManager.Instance != null)
			{
				string hallState = UI_MainUIManager.Instance.uiManagerState.ToString();
				if (hallState != lastHallState)
				{
					Console.WriteLine("hall: " + hallState);
					lastHallState = hallState;
				}
				if (UI_MainUIManager.Instance.uiManagerState == UIManagerState.Done && SceneLoadingSystem.Instance == null)
				{
					printHall();
					return 0;
				}
			}
		}
		Console.WriteLine("the flow stopped in scene " + lastScene + " (start screen: " + lastState + ", hall: " + lastHallState + ")");
		return 2;
	}

	/// <summary>
	/// The player's clicks on the login panel, one kind per frame, as the panel's buttons call them. Returns
	/// true once start game is clicked.
	/// </summary>
	static bool playLoginClicks(SUI_Manager_New manager)
	{
		if (isShown(UI_RealConfirmOnlyPopUp.Instance))
		{
			Console.WriteLine("announcement: " + UI_RealConfirmOnlyPopUp.Instance.txtContent.text);
			UI_RealConfirmOnlyPopUp.Instance.Confirm_OnClick();
			return false;
		}
		if (isShown(SUI_BindAccountToFBPopup.Instance))
		{
			SUI_BindAccountToFBPopup.Instance.onClick_Cancel();
			return false;
		}

		SUI_MainLoginPanel loginPanel = SUI_MainLoginPanel.Instance;
		Console.WriteLine("servers: " + string.Join(", ", DorvimexAssetBundlePatcher_New.Instance.serverList.Select(s => s.Key + " " + s.Value)));
		Console.WriteLine("server: " + loginPanel.textServerId.text + " " + loginPanel.textServerName.text + " " + loginPanel.textServerStatus.text);
		if (manager.clientLoginType == SUI_ClientLoginType.RealNone)
		{
			loginPanel.NewPlayerUI_OnQuickStart();
		}
		Console.WriteLine("login: " + manager.clientLoginType);
		loginPanel.onClick_StartGame();
		return true;
	}

	static void printHall()
	{
		UI_PlayerRoughInfoPanel info = UI_PlayerRoughInfoPanel.Instance;
		UI_ResourcesPanel resources = UI_ResourcesPanel.Instance;
		Console.WriteLine("player: " + info.PlayerName.text + ", level " + info.PlayerLevel.text);
		Console.WriteLine("gold: " + resources.MoneyAmount.text + ", diamonds: " + resources.DiamondAmount.text + ", energy: " + resources.CurrentAP.text + resources.MaxAP.text);
	}

	static bool isShown(MultiUIPanelBase panel)
	{
		return panel != null && panel.m_isShow;
	}

	#region Scenes and prefabs

	/// <summary>
	/// Each scene the game loads, by its manager and the objects of the scene that no field names (those
	/// reached through their own Instance).
	/// </summary>
	static void registerScenes()
	{
		registerScene(SceneName.StartingSceneNew, "SUI_Manager_New", "UI_RealConfirmOnlyPopUp", "SUI_BindAccountToFBPopup", "UI_AccountFreezePopUp", "UI_RegulationPopUp", "SUI_LoginMethodPopup", "UI_BlackBackgroundController");
		registerScene(SceneName.SceneLoading, "SceneLoadingSystem");
		registerScene(SceneName.GameHall, "UI_MainUIManager", "UI_BlackBackgroundController", "TutorialUIManager", "ChatCreat", "HeroRaiseAnimationPlayer");
		registerScene(SceneName.Real_NormalFight, "BattleContorller");
		registerScene(SceneName.TutorialStartingScene, "TutorialStartingSceneController");
		registerScene(SceneName.CoopDisconnect, "CoopDisconnectManager");
		registerScene(SceneName.TimeOutDisconnect, "TimeoutReconnect_Manager");
	}

	static void registerScene(SceneName scene, string manager, params string[] others)
	{
		Engine.RegisterScene(scene.ToString(), () =>
		{
			// Built inactive, then activated whole, so every object wakes with its fields already set.
			var made = new Dictionary<Type, Component>();
			GameObject root = new GameObject(scene.ToString());
			root.SetActive(false);
			addComponent(root, gameType(manager), made);
			foreach (string other in others)
			{
				build(root.transform, gameType(other), made);
			}
			root.SetActive(true);
		});
	}

	/// <summary>
	/// The prefabs the game loads by path: the object that lives across scenes, and each panel and pop-up.
	/// </summary>
	static void registerPrefabs()
	{
		Engine.RegisterPrefab("Prefab/DontDestroy", () =>
		{
			var made = new Dictionary<Type, Component>();
			GameObject root = new GameObject("DontDestroy");
			foreach (string name in new[] { "DontDestroy", "DataManager", "DorvimexAssetBundlePatcher_New", "CoroutineRunner", "AssetBundleCacheManager", "AudioManager", "CoopPhotonManager", "CoopDelegateManager", "FacebookManager" })
			{
				addComponent(root, gameType(name), made);
			}
			DontDestroy dontDestroy = root.GetComponent<DontDestroy>();
			dontDestroy.CanvasInDontDestory.gameObject.AddComponent<CanvasAutoAdjust>();
			return root;
		});

		foreach (Type panel in s_game.GetTypes().Where(t => typeof(MultiUIPanelBase).IsAssignableFrom(t) && t.IsAbstract == false))
		{
			Type type = panel;
			Engine.RegisterPrefab("Panel/" + type, () => build(null, type, new Dictionary<Type, Component>()).gameObject);
			Engine.RegisterPrefab("Popup/" + type, () => build(null, type, new Dictionary<Type, Component>()).gameObject);
		}

		// The pieces the code loads by "PrefabLoader/<name>", as the prefab loader builds them.
		foreach (Type piece in s_game.GetTypes().Where(t => typeof(Component).IsAssignableFrom(t) && t.IsAbstract == false && t.IsGenericTypeDefinition == false))
		{
			string name = piece.Name;
			Engine.RegisterPrefab("PrefabLoader/" + name, () => UI_PrefabLoader.Build(name));
		}
	}

	/// <summary>
	/// A prefab of the path: the component's object with the objects inside it that no field names (those
	/// reached through their own Instance), built as one prefab.
	/// </summary>
	static void registerPrefab(string path, string component, params string[] inside)
	{
		Engine.RegisterPrefab(path, () =>
		{
			var made = new Dictionary<Type, Component>();
			Component root = build(null, gameType(component), made);
			foreach (string other in inside)
			{
				build(root.transform, gameType(other), made);
			}
			return root.gameObject;
		});
	}

	// Each part of the game adds, in its own file, the scenes and prefabs its screens load
	// (register...) and what the engine's editor would have set on its screens' objects (layout...),
	// which runs on each component once its fields are filled.
	static partial void registerCommon();
	static partial void registerCampaign();
	static partial void registerStages();
	static partial void registerHeroes();
	static partial void registerShop();
	static partial void registerPvP();
	static partial void registerRooms();
	static partial void registerSocial();
	static partial void layoutCommon(Component component);
	static partial void layoutCampaign(Component component);
	static partial void layoutStages(Component component);
	static partial void layoutHeroes(Component component);
	static partial void layoutShop(Component component);
	static partial void layoutPvP(Component component);
	static partial void layoutRooms(Component component);
	static partial void layoutSocial(Component component);

	static Type gameType(string name)
	{
		Type type = s_game.GetType(name);
		if (type == null)
		{
			throw new InvalidOperationException(name + " is not in the game's build yet");
		}
		return type;
	}

	/// <summary>
	/// An object of its own under the parent, holding the component.
	/// </summary>
	static Component build(Transform parent, Type type, Dictionary<Type, Component> made)
	{
		Component component;
		if (made.TryGetValue(type, out component))
		{
			return component;
		}
		GameObject obj = new GameObject(type.Name);
		obj.AddComponent<RectTransform>();
		if (parent != null)
		{
			obj.transform.SetParent(parent);
		}
		return addComponent(obj, type, made);
	}

	/// <summary>
	/// Adds the component and gives its empty serialized fields what the scene holds (UI_PrefabLoader.Add):
	/// engine objects, and for each field of the game's own component types its own object, one object for
	/// a type reached through its own Instance.
	/// </summary>
	static Component addComponent(GameObject obj, Type type, Dictionary<Type, Component> made)
	{
		return UI_PrefabLoader.Add(obj, type, made);
	}

	/// <summary>
	/// What the engine's editor set on each component once its fields are filled, for the objects the
	/// start program builds and the pieces the prefab loader builds.
	/// </summary>
	static void layout(Component component)
	{
		if (component is MultiUIPopUpPanel && component.GetComponent<Canvas>() == null)
		{
			component.gameObject.AddComponent<Canvas>();
		}
		layoutCommon(component);
		layoutCampaign(component);
		layoutStages(component);
		layoutHeroes(component);
		layoutShop(component);
		layoutPvP(component);
		layoutRooms(component);
		layoutSocial(component);
	}

	#endregion
}
