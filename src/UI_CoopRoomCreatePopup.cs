/*
 * Collects the options for a new co-op room and passes them to a caller-supplied callback. Show
 * resets the minimum level, the visibility flags and the kick setting, and binds each switch to
 * its handler. Each switch handler updates the ViewType bit flags or the kick flag and then calls
 * UpdateSwitches to redraw all switches from that state. The level buttons step or jump the
 * minimum level within 1 and the player's own level. Confirm builds DorvimexRoomOptions with a
 * maximum of three players and sends them to the callback.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class UI_CoopRoomCreatePopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
	public Text limitLevelText;
	public Text stageNameText;

	public On_Off_Switcher publicSwitch;
	public On_Off_Switcher friendSwitch;
	public On_Off_Switcher guildSwitch;
	public On_Off_Switcher kickSwitch;
	public On_Off_Switcher voiceSwitch;

	/// <summary>
	/// Reset to false in Show and kept false by OnVoiceSwitch, whatever the switch reports.
	/// </summary>
	private bool isVoiceOn;
	private bool isKickOn;

	private static UI_CoopRoomCreatePopup m_instance;

	public static UI_CoopRoomCreatePopup Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_CoopRoomCreatePopup>();
			}
			return m_instance;
		}
	}

	private System.Action<RoomOptions> confirmCallback;
	private CampaignStageExcelEntity m_stageData;

	/// <summary>
	/// A bit-flag set. The switches show whether the Friends, Guild and All bits are set.
	/// </summary>
	private DorvimexRoomOptions.ViewType currentVisableType = DorvimexRoomOptions.ViewType.All;

	/// <summary>
	/// Kept between 1 and the player's level by the level buttons, except when Show sets a starting
	/// value.
	/// </summary>
	private int currentLimitLevel = 1;

	private void Awake()
	{
		m_instance = this;
	}
	
	private void OnDestroy()
	{
		m_instance = null;
	}

	public void Show(CampaignStageExcelEntity stageData, System.Action<RoomOptions> confirmCallback)
	{
		m_stageData = stageData;
		this.confirmCallback = confirmCallback;

		// Starts five levels below the player and never drops below 1: level 12 gives 7, and level
		// 3 gives max(1, -2) = 1.
		currentLimitLevel = Mathf.Max(1, DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level - 5);
		limitLevelText.text = currentLimitLevel.ToString();

		stageNameText.text = stageData.getName;

		isVoiceOn = false;
		// The kick choice is read from the client cache, and OnKickSwitch writes it back, so it
		// persists between rooms.
		isKickOn = DataManager.Instance.clientPlayerData.isKickOn;

		currentVisableType = DorvimexRoomOptions.ViewType.All;
	
		publicSwitch.init(true, OnPublicSwitch);
		friendSwitch.init((currentVisableType & DorvimexRoomOptions.ViewType.Friends) == DorvimexRoomOptions.ViewType.Friends, OnFriendSwitch);
		guildSwitch.init((currentVisableType & DorvimexRoomOptions.ViewType.Guild) == DorvimexRoomOptions.ViewType.Guild, OnGuildSwitch);
		kickSwitch.init(isKickOn, OnKickSwitch);

		UpdateSwitches();

		base.Show(true);
	}

	public void OnPublicSwitch(bool isOn)
	{
		if(isOn)
		{
			// Turning public on restores every visibility bit at once.
			currentVisableType = DorvimexRoomOptions.ViewType.All;
		}
		else
		{
			// XOR flips the Other bit; turning public off leaves the Friends and Guild bits as
			// they were.
			currentVisableType ^= DorvimexRoomOptions.ViewType.Other;
		}
		UpdateSwitches();
	}

	public void OnFriendSwitch(bool isOn)
	{
		if(isOn)
		{
			currentVisableType |= DorvimexRoomOptions.ViewType.Friends;
		}
		else
		{
			// Turning friends off also clears Other when it is set, and UpdateSwitches then
			// redraws the public switch from the new flags. The guild handler follows the same
			// rule.
			currentVisableType ^= DorvimexRoomOptions.ViewType.Friends;
			if((currentVisableType & DorvimexRoomOptions.ViewType.Other) == DorvimexRoomOptions.ViewType.Other)
			{
				currentVisableType ^= DorvimexRoomOptions.ViewType.Other;
			}
		}
		UpdateSwitches();
	}

	public void OnGuildSwitch(bool isOn)
	{
		if(isOn)
		{
			currentVisableType |= DorvimexRoomOptions.ViewType.Guild;
		}
		else
		{
			currentVisableType ^= DorvimexRoomOptions.ViewType.Guild;
			if((currentVisableType & DorvimexRoomOptions.ViewType.Other) == DorvimexRoomOptions.ViewType.Other)
			{
				currentVisableType ^= DorvimexRoomOptions.ViewType.Other;
			}
		}

		UpdateSwitches();
	}

	public void OnVoiceSwitch(bool isOn)
	{
		isVoiceOn = false;
	}

	public void OnKickSwitch(bool isOn)
	{
		isKickOn = isOn;
		// Each change is saved to the client cache at once, not when the room is confirmed.
		DataManager.Instance.clientPlayerData.isKickOn = isKickOn;
		DataManager.Instance.saveClientCacheData();
		
		UpdateSwitches();
	}

	private void UpdateSwitches()
	{
		publicSwitch.status = (currentVisableType & DorvimexRoomOptions.ViewType.All) == DorvimexRoomOptions.ViewType.All;
		friendSwitch.status = (currentVisableType & DorvimexRoomOptions.ViewType.Friends) == DorvimexRoomOptions.ViewType.Friends;
		guildSwitch.status = (currentVisableType & DorvimexRoomOptions.ViewType.Guild) == DorvimexRoomOptions.ViewType.Guild;
		voiceSwitch.status = isVoiceOn;
		kickSwitch.status = isKickOn;
	}

	public void BlackBackground_OnClick()
	{
		Hide(true);
	}

	public void ConfirmButton_OnClick()
	{
		DorvimexRoomOptions options = 
			new DorvimexRoomOptions(currentVisableType, m_stageData, currentLimitLevel, 
		DataManager.Instance.GetPlayerData.playerDBEntity.nickname, DataManager.Instance.GetPlayerData.playerDBEntity.playerKey,
		isVoiceOn, isKickOn);
		// Three players per room is set here, on top of what the options constructor receives.
		options.MaxPlayers = 3;
		options.AddCustomRoomProperties("b", false);
		// With no callback stored, confirming does nothing and the popup stays open. Otherwise the
		// callback runs before the popup hides.
		if(confirmCallback != null)
		{
			confirmCallback(options);
			Hide(true);
		}
	}

	public void onClick_Manage_Setting_ChangeLevel(bool isLeft)
	{
		int limitLevel = 1;
		int playerLevel = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level;

		if (isLeft)
		{
			currentLimitLevel--;
		}
		else
		{
			currentLimitLevel++;
		}
		
		// The steps wrap around: stepping left from 1 jumps to the player's level, and stepping
		// right past the player's level jumps back to 1. For a level-10 player, 10 + 1 becomes 1.
		if (currentLimitLevel < limitLevel)
		{
			currentLimitLevel = playerLevel;
		}
		
		if (currentLimitLevel > playerLevel)
		{
			currentLimitLevel = limitLevel;
		}
		
		limitLevelText.text = currentLimitLevel.ToString();
	}
	
	/// <summary>
	/// Jumps straight to one end of the range: left sets 1, right sets the player's current level.
	/// </summary>
	public void onClick_ChangeToLimitLevel(bool isLeft)
	{
		if (isLeft)
		{
			currentLimitLevel = 1;
		}
		else
		{
			currentLimitLevel = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level;
		}
		
		limitLevelText.text = currentLimitLevel.ToString();
	}
}
