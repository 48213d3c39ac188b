/*
 * Lets the player choose the hero team for one fight and then saves that team or starts the fight.
 * OnLoadConfig reads a sort category and fight data from a config. From them it works out the
 * battle type, which button to show and whether a friend may be invited, then calls RenewData.
 * RenewData loads the stored team into currentTeam and builds the lower slot view. It then builds
 * the upper hero grid, filtered by category and stage rules, and uses upperHeroTable to mark
 * heroes already in the team. Clicks on upper or lower items change currentTeam and redraw.
 * Confirming saves the team, sends it to the server and then sends a start request for the battle
 * type; its callback switches scene or shows an error.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.IngameData;
using Dorvimex.Core.DataStructures;

public class UI_TeamArrangePanel : MultiUIPanelBase
{
	/// <summary>
	/// Cached panel instance. Awake sets it, OnDestroy clears it, and the Instance getter fills it
	/// from UI_MainUIManager when it is empty.
	/// </summary>
	static UI_TeamArrangePanel m_instance;

    public static UI_TeamArrangePanel Instance
    {
        get
        {
			if (m_instance == null)
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_TeamArrangePanel>();
			return m_instance;
        }
    }
	
	void Awake()
    {
        m_instance = this;
    }
	
	void OnDestroy()
    {
        m_instance = null;
    }

	public Text BattlePoint;
	public GameObject OKButton, GoButton;

	/// <summary>
	/// Slot parents for the lower team view. renewLowerData puts currentTeam[i] under entry i, so
	/// this list needs at least as many entries as currentTeam has.
	/// </summary>
	public List<Transform> currentTeamItemParentList = new List<Transform>();

    public NewTabGroup tabGroup;
    public Text txt_SortButton;
    public GridLayoutGroup heroGrid;
	
	/// <summary>
	/// The team being edited. Null entries act as empty slots, and onClick_UpperHero fills them
	/// before it appends to the list.
	/// </summary>
	public List<HeroDBEntity> currentTeam = new List<HeroDBEntity>(); 

	public FightDataBase m_fightData;
	public HeroSortCategory m_sortType;
	public BattleType m_battleType;
	private TeamArrangePanel_SItem.ShowType sItemShowType;

    public Color HeroIsSelectColor = Color.grey;
    public Color HeroIsDeadColor = Color.grey;
	
	/// <summary>
	/// Maps hero id to that hero's item in the upper grid so selection hints can be switched
	/// without searching the children.
	/// </summary>
	private Dictionary<int, TeamArrangePanel_SItem> upperHeroTable = new Dictionary<int, TeamArrangePanel_SItem>();

    /// <summary>
    /// Set to true only for the four normal-fight battle types whose stage allows a friend. It
    /// decides whether leaders are requested and whether a mercenary is attached.
    /// </summary>
    public bool shouldInviteFriend;
    public GameObject battlePointArea;

    public override void Initialize()
    {
        base.Initialize();
    }

    #region InStanceConfigFunctions
	/// <summary>
	/// Parameter order matters: OnLoadConfig reads index 0 as the sort category and index 1 as the
	/// fight data.
	/// </summary>
	public UIWidgetConfig CreateConfig(HeroSortCategory sortType, FightDataBase fightData)
	{
		UIWidgetConfig ret = new UIWidgetConfig(this);
		ret.paramList.Add (sortType);
		ret.paramList.Add (fightData);
		return ret;
	}
	protected override void OnLoadConfig (UIWidgetConfig config)
	{
		base.OnLoadConfig (config);
		HeroSortCategory sortType = config.GetParamter<HeroSortCategory>(0);
		FightDataBase fightData = config.GetParamter<FightDataBase>(1);

        m_fightData = fightData;
        // The rest of the panel branches on this battle type.
        m_battleType = UI_FightDataConverter.GetBattleType(m_fightData);
		
		sItemShowType = TeamArrangePanel_SItem.ShowType.Common;
		if (m_battleType == BattleType.FarQuest_Normal)
			sItemShowType = TeamArrangePanel_SItem.ShowType.FarQuest;

		// Arena defense arrangement and real PVP only confirm a team, so they show OK. All other
		// types start a fight and show Go.
		if (m_battleType == BattleType.PVP_TeamArrange || m_battleType == BattleType.RealPVP) {
			OKButton.SetActive (true);
			GoButton.SetActive (false);
		} else {
			OKButton.SetActive (false);
			GoButton.SetActive (true);
		}

        // Reset first so a value from an earlier config does not carry over to battle types that
        // have no stage data.
        shouldInviteFriend = false;
        switch (m_battleType)
		{
			case BattleType.PVE_Normal:
			case BattleType.PVE_Elite:
            case BattleType.GoldOrExp:
            case BattleType.WeekDay:
				NormalFightData normalFightData = UI_FightDataConverter.ForceToNormalFightData(m_fightData);
				if (normalFightData != null) {
                    shouldInviteFriend = normalFightData.stageData.isAbleToUseFriend;
				}
				break;
		}

        tabGroup.init(onClick_TabFunctionClick);
        
        RenewData();
	}
	public override UIWidgetConfig SaveConfig ()
	{
		UIWidgetConfig ret = CreateConfig(m_sortType, m_fightData);
		return ret;
	}
    #endregion

	#region RenewFunctions
    public override void RenewData()
    {
        base.RenewData();
		// The lower data loads first, so currentTeam is filled before the upper grid marks the
		// selected heroes.
		startLowerData ();
        renewUpperData();
		renewSelectionOfUpperHero ();
    }

    public void renewUpperData()
    {
        txt_SortButton.text = PanelContentExcelManager.GetContentText(DataManager.Instance.clientPlayerData.heroSortType.ToString());

        Dictionary<int, HeroDBEntity> heroDictionary = DataManager.Instance.GetPlayerData.heroDictionary;
        HashSet<AttributeType> AttackTypeSet = new HashSet<AttributeType>();

        CampaignStageExcelEntity campaignStageEntity = null;
		NormalFightData normalFightData = null;
		FarQuestFightData farQuestFightData = null;
		// Only the normal-fight types have stage data whose entry rules filter the list. For every
		// other type campaignStageEntity stays null, and each hero that matches the category is
		// kept.
		if (m_battleType == BattleType.PVE_Normal || 
		    m_battleType == BattleType.PVE_Elite ||
            m_battleType == BattleType.GoldOrExp ||
            m_battleType == BattleType.WeekDay) {
			normalFightData = (NormalFightData)m_fightData;
			campaignStageEntity = normalFightData.stageData;
		}

		try{
			// If the sort category's name parses as an attribute type, only that type is shown.
			// Otherwise Enum.Parse throws and the catch adds all five listed types.
			AttributeType at = (AttributeType) System.Enum.Parse (typeof(AttributeType ), m_sortType.ToString());
			AttackTypeSet.Add(at);
		}catch (System.Exception){
			AttackTypeSet.Add(AttributeType.Warrior);
			AttackTypeSet.Add(AttributeType.Tank);
			AttackTypeSet.Add(AttributeType.Ranger);
			AttackTypeSet.Add(AttributeType.Mage);
			AttackTypeSet.Add(AttributeType.Healer);
		}

        List<HeroDBEntity> sortedHeroList = new List<HeroDBEntity>();

        foreach (var heroEntity in heroDictionary)
        {
            if (AttackTypeSet.Contains(heroEntity.Value.heroExcelEntity.heroType))
            {
				if (campaignStageEntity == null)
                    sortedHeroList.Add(heroEntity.Value);
                else if (campaignStageEntity.isAllowToEnter(heroEntity.Value.heroExcelEntity))
                    sortedHeroList.Add(heroEntity.Value);
            }
        }
        // The order comes from the player's saved sort type passed to CompareTo, not from the tab
        // category.
        sortedHeroList.Sort((x, y) => 
        		{
        			return 
        				x.CompareTo(DataManager.Instance.GetPlayerData, y, DataManager.Instance.clientPlayerData.heroSortType);
        		});

        // The grid and the table are rebuilt from scratch on each call, so no stale items or
        // entries are left behind.
        upperHeroTable.Clear();
        DestroyAllChildGameObject(heroGrid.gameObject);
        PrefabName tempPrefabName = PrefabName.TeamArrangePanel_SItem;

        // Real PVP uses a different item prefab and a taller cell, 170 high instead of 155.
        if (m_battleType == BattleType.RealPVP) {
			tempPrefabName = PrefabName.TeamArrangePanel1v1_SItem;
			heroGrid.cellSize = new Vector2(120, 170);
        }else {
			heroGrid.cellSize = new Vector2(120, 155);
        }
        foreach (var heroEntity in sortedHeroList)
        {
			GameObject heroButton = UI_PrefabLoader.Load(tempPrefabName, heroGrid.gameObject, GetType());
			TeamArrangePanel_SItem SItem = heroButton.GetComponent<TeamArrangePanel_SItem>();

			HeroDBEntity tempEntity = heroEntity;
            // Real PVP items show the hero's real PVP data, and the table is keyed by that
            // entity's id.
            if (m_battleType == BattleType.RealPVP)
            {
                tempEntity = heroEntity.GetRealPVPHeroData();
            }
            SItem.SetInformation(tempEntity, sItemShowType, tempEntity.farQuestFightData);
            SItem.ActiveSelectHint(false);

            SItem.setCallback(onClick_UpperHero);
            
            // Dictionary.Add throws if two listed heroes share a key.
            upperHeroTable.Add(tempEntity.heroId, SItem);
        }
        
        renewSelectionOfUpperHero();
    }

    public void renewSelectionOfUpperHero()
    {
        // Clears every hint first, then lights only team members that have a grid item. Heroes
        // hidden by the current tab are skipped.
        foreach (var key in upperHeroTable)
        {
            key.Value.ActiveSelectHint(false);
        }

        foreach (HeroDBEntity heroDB in currentTeam)
        {
            if(heroDB != null)
            if (upperHeroTable.ContainsKey(heroDB.heroId))
            {
                upperHeroTable[heroDB.heroId].ActiveSelectHint(true);
            }
        }
    }
	
	public void startLowerData()
	{
		// Replaces the working team with the stored one, so unsaved edits are lost.
		currentTeam = getHeroList(m_battleType);
		renewLowerData();
	}

    HeroTeamType getHeroTeamType(BattleType battleType)
    {
		// Battle types not listed map to None.
		var heroTeamType = HeroTeamType.None;
		switch(battleType)
			{
			case BattleType.PVE_Normal:
				heroTeamType = HeroTeamType.CampaignNormal;
				break;
			case BattleType.PVE_Elite:
				heroTeamType = HeroTeamType.CampaignElite;
				break;
			case BattleType.PVP:
				heroTeamType = HeroTeamType.ArenaAttack;
				break;
			case BattleType.PVP_TeamArrange:
				heroTeamType = HeroTeamType.ArenaDefense;
				break;
			case BattleType.RealPVP:
				heroTeamType = HeroTeamType.RealPVP;
				break;
			case BattleType.FarQuest_Normal :
				heroTeamType = HeroTeamType.FarQuestTeam;
				break;
			case BattleType.GoldOrExp:
				heroTeamType = HeroTeamType.GoldOrExp;
				break;
			case BattleType.WeekDay:
				heroTeamType = HeroTeamType.Weekday;
				break;
			}
        return heroTeamType;
    }

	List<HeroDBEntity> getHeroList(BattleType battleType)
    {
		int teamIndex = 0; // 지금은 멀티 덱이 없기 때문에 0으로 사용함
        HeroTeamType heroTeamType = getHeroTeamType(battleType);
		List<HeroDBEntity> retList = new List<HeroDBEntity>();
		HeroTeamDBEntity heroTeamDBEntity = null;
        DataManager.Instance.GetPlayerData.getHeroTeam(out heroTeamDBEntity, heroTeamType, teamIndex);
		// If getHeroTeam leaves the entity null, an empty list is returned.
		if (heroTeamDBEntity != null) {
			// The last argument asks for real PVP hero data only when the battle is RealPVP.
			retList = heroTeamDBEntity.getHeroList(DataManager.Instance.GetPlayerData, true, battleType == BattleType.RealPVP);
		}
        return retList;
    }

	void storeHeroList()
    {
		// Without fight data there is nothing to attach the team to, so nothing is saved or sent.
		if(m_fightData == null){
			return;
		}
        HeroTeamType heroTeamType = getHeroTeamType(m_battleType);

		var playerData = DataManager.Instance.GetPlayerData;
		HeroTeamDBEntity newTeamArrange = new HeroTeamDBEntity();
		// Null slots are skipped, so the saved team holds only real heroes.
		foreach(var heroEntity in currentTeam){
            if (heroEntity != null)
                newTeamArrange.heroList.Add(heroEntity.heroId, heroEntity.farQuestFightData);
		}
		newTeamArrange.heroTeamName = heroTeamType.ToString();
		newTeamArrange.heroTeamIndex = 0;
		newTeamArrange.heroTeamType = heroTeamType;
		// Saved under the team type at index 0, the same index getHeroList reads.
		playerData.setHeroTeam(heroTeamType, newTeamArrange, 0);

        // When friends are allowed, the player and hero selected in UI_SelectFriendPopUp are
        // attached as a mercenary. Its fight data is built from the hero id with 100 and 0 as
        // given. A selection must exist by then.
        if (shouldInviteFriend)
        {
            newTeamArrange.mercenaryData = new DorvimexTuple<PlayerPartialData, HeroDBEntity, SingleHeroFightData>
            (
                UI_SelectFriendPopUp.Instance.currentSelectPlayerData.item1,
                UI_SelectFriendPopUp.Instance.currentSelectPlayerData.item2,
                new SingleHeroFightData(UI_SelectFriendPopUp.Instance.currentSelectPlayerData.item2.heroId, 100, 0)
            );

            newTeamArrange.mercenaryData.item3.isFriendCharater = true;
        }
			
		SetHeroTeam_ClientRequest setTeam = new SetHeroTeam_ClientRequest (newTeamArrange);
		setTeam.DoGOP_SendRequest ();

		// The fight data now carries the team. The PVP branch of onClick_GO_or_GO reads
		// arenaFightData.playerHeroTeam right after this.
		m_fightData.playerHeroTeam = newTeamArrange;
    }
    
    public void renewLowerData()
    {
        // Sums the rounded fight power of each non-null hero. For example, 1200.4, 980.6 and
        // 1500.5 round to 1200, 981 and 1500 (RoundToInt rounds .5 to even), for a total of 3681.
        int TotalScore = 0;

		foreach (Transform teamItemParent in currentTeamItemParentList) {
			DestroyAllChildGameObject (teamItemParent.gameObject);
		} 
		PrefabName tempPrefabName = PrefabName.TeamArrangePanel_SItem;
		if (m_battleType == BattleType.RealPVP) {
			tempPrefabName = PrefabName.TeamArrangePanel1v1_SItem;
		}
        // Index i ties each hero to slot i, so a null entry leaves its slot empty instead of
        // moving later heroes forward.
        for (int i = 0; i < currentTeam.Count; i++)
        {
            if (currentTeam[i] != null)
            {
				HeroDBEntity tempEntity = currentTeam[i];
				GameObject itemButton = UI_PrefabLoader.Load(tempPrefabName, currentTeamItemParentList[i].gameObject, GetType());
				TeamArrangePanel_SItem SItem = itemButton.GetComponent<TeamArrangePanel_SItem>();
                SItem.SetInformation(tempEntity, sItemShowType, tempEntity.farQuestFightData);
                SItem.ActiveSelectHint(false);

                SItem.setCallback(onClick_LowerHero);
                
                TotalScore += Mathf.RoundToInt(tempEntity.getFightPower(DataManager.Instance.GetPlayerData, false));
            }
        }
        // Real PVP hides the battle point area. The total is still computed there but not shown.
        if(m_battleType == BattleType.RealPVP)
        {
            battlePointArea.gameObject.SetActive(false);
        }else
        {
			battlePointArea.gameObject.SetActive(true);
            BattlePoint.text = TotalScore.ToString();
        }
    }
	#endregion

	#region onClickCallBack

	public void onClick_TabFunctionClick(string tabParameter)
    {
        // An unparseable tab parameter falls back to All because the exception is swallowed.
        HeroSortCategory homeScreenTabType = HeroSortCategory.All;
        try
        {
			homeScreenTabType = (HeroSortCategory)System.Enum.Parse(typeof(HeroSortCategory), tabParameter);
        } catch
        {}

        m_sortType = homeScreenTabType;
        renewUpperData();
    }

    public void onClick_SortingType()
    {
        int maxCount = System.Enum.GetValues(typeof(HeroSortingType)).Length;
        // Moves to the next sorting type and wraps around. With 4 values and current 3: (3+1)%4 =
        // 0, then (0+4)%4 = 0, so it wraps to 0. Adding maxCount keeps the result non-negative.
        int newHeroSortType = (((int)DataManager.Instance.clientPlayerData.heroSortType + 1) % maxCount + maxCount ) % maxCount;
        DataManager.Instance.clientPlayerData.heroSortType = (HeroSortingType)newHeroSortType;

        renewUpperData();
        // Saves the new sort choice in the client cache so it outlasts the panel.
        DataManager.Instance.saveClientCacheData();
    }
	
    public void onClick_GO_or_GO()
    {
		var playerData = DataManager.Instance.GetPlayerData;

        // Each start branch calls storeHeroList before sending, so the request and m_fightData
        // carry the edited team.
        switch (m_battleType)
        {
            case BattleType.PVE_Normal:
            case BattleType.PVE_Elite:
            case BattleType.GoldOrExp:
            case BattleType.WeekDay:
                NormalFightData normalFightData = UI_FightDataConverter.ForceToNormalFightData(m_fightData);
                if (normalFightData != null)
                {
                    storeHeroList();

                    if (shouldInviteFriend)
                    {
                        // The friend id comes from the popup selection made in the
                        // getLeaderListCallback flow.
                        normalFightData.friendId = UI_SelectFriendPopUp.Instance.currentSelectPlayerData.item1.playerKey;
                    }

                    EnterCampaignStage_ClientRequest d = new EnterCampaignStage_ClientRequest(normalFightData, enterPVE_Action);
                    d.DoGOP_SendRequest(false);
                }
                break;
            case BattleType.PVP:
				ArenaFightData arenaFightData = UI_FightDataConverter.ForceToArenaFightData(m_fightData);
				if (arenaFightData != null) {
					storeHeroList ();
                    ArenaStartFight_ClientRequest d_PVP = new ArenaStartFight_ClientRequest (arenaFightData.playerHeroTeam, arenaFightData.enemyData, enterArena_Action);
                    d_PVP.DoGOP_SendRequest(false);
				}
                break;
            case BattleType.PVP_TeamArrange:
            case BattleType.RealPVP:
                // The count includes null slots. Arrangement-only types need exactly three entries
                // and then go back to the previous config instead of starting a fight.
                if (currentTeam.Count == 3)
                {
                    storeHeroList();
					UI_MainUIManager.Instance.GoBackPreviousConfig();
                }else
                {
                    TextAlertSystem.Instance.Show(GameOPResultCode.HeroPerTeamNotMatched, 1.5f);
                }
                break;
			case BattleType.FarQuest_Normal :
				FarQuestFightData farQuestFightData = UI_FightDataConverter.ForceToFarQuestFightData(m_fightData);
				if (farQuestFightData != null) {
					storeHeroList ();
                    StartCheckFarQuest_ClientRequest d_Farquest = new StartCheckFarQuest_ClientRequest (farQuestFightData, enterFarQuest_Action);
                    d_Farquest.DoGop_AndSendRequest(false);
				}
                break;
        }
    }

	/// <summary>
	/// On success the scene switches. For the three listed episode ids the last config stays on the
	/// stack; for any other episode it is removed first.
	/// </summary>
	private void enterPVE_Action (EnterCampaignStageResponse response)
	{
		if (response.resultCode.IsGeneralSuccsess ()) {
			var csEE = CampaignStageExcelManager.Instance.GetDataByID (response.id);

			if(csEE.episodeId == "GuildDungeon" || 
                csEE.episodeId == "ServerExtraStage" ||
                csEE.episodeId == "RaidBoss") {
			}else{
				UI_MainUIManager.Instance.DeleteLastConfigStack ();
			}
            UI_MainUIManager.Instance.SwitchToInGameScene (m_fightData, response.raidBoss);
		} else {
			TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
		}
	}

	/// <summary>
	/// On success the scene switches using the fight data from the response, then the last config
	/// is removed. On failure an alert is shown.
	/// </summary>
	private void enterFarQuest_Action (StartCheckFarQuestResponse response)
	{
		if (response.result.IsGeneralSuccsess ()) {
            UI_MainUIManager.Instance.SwitchToInGameScene (response.fightData);
			UI_MainUIManager.Instance.DeleteLastConfigStack ();
		} else {
			TextAlertSystem.Instance.Show(response.result, 1.5f);
		}
	}

	private void enterArena_Action(ArenaStartFightResponse response)
	{
		if (response.result.IsGeneralSuccsess ()) {
            UI_MainUIManager.Instance.SwitchToInGameScene (m_fightData);
			UI_MainUIManager.Instance.DeleteLastConfigStack ();
		} else {
			TextAlertSystem.Instance.Show(response.result, 1.5f);
			// This season-update result also closes the panel: it removes the last config and goes
			// back, besides showing the alert.
			if (response.result == GameOPResultCode.ArenaIsNotAvalibleForSeaonUpdate) {
				UI_MainUIManager.Instance.DeleteLastConfigStack ();
				UI_MainUIManager.Instance.GoBackPreviousConfig();
			}
		}
	}
    
    /// <summary>
    /// Toggles a hero. If the hero is already in the team it is removed. If not, and fewer than
    /// HEROES_PER_TEAM non-null heroes are present, it fills the first null slot or is appended.
    /// </summary>
    public void onClick_UpperHero(TeamArrangePanel_SItem btnObj)
    {
        HeroDBEntity newDB = DataManager.Instance.GetPlayerData.getOneHero(btnObj.heroId);

        if (m_battleType == BattleType.RealPVP)
        {
            newDB = newDB.GetRealPVPHeroData();
        }

        bool isInTeam = checkInTeam(btnObj.heroId);

        if (isInTeam)//현재팀에 존재할때 팀에서 제외시킴.
        {
            // Matching by id lets a real PVP copy of the hero match the team entry.
            currentTeam.Remove(currentTeam.Find(h => h.heroId == btnObj.heroId));
            btnObj.ActiveSelectHint(false);

        }
        else // 팀에 없을때. 팀에 등록함
        {
            if (!CheckTemplateTeamIsFullUp())
            {
                //팀이 꽉차지 않았을 경우는 팀내의 빈 부분을 찾아서 만약 빈부분을 찾을 수 없으면 팀에 새롭게 추가시킴
                bool pushNewOne = false;
                for (int i = 0; i < currentTeam.Count; ++i)
                {
                    if (currentTeam[i] == null)
                    {
                        currentTeam[i] = newDB;
						pushNewOne = true;
                        break;
                    }
                }

                if (!pushNewOne)
                    currentTeam.Add(newDB);

                // The clicked upper item's hint is set directly, so renewSelectionOfUpperHero is
                // not needed here.
                btnObj.ActiveSelectHint(true);
            }else
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.HeroTeamIsFull, 1.5f);
            }
        }
        renewLowerData();
    }

    /// <summary>
    /// Removes the clicked hero. Both views are then redrawn, because the upper item's hint is not
    /// reachable through btnObj.
    /// </summary>
    public void onClick_LowerHero(TeamArrangePanel_SItem btnObj)
    {
        bool isInTeam = checkInTeam(btnObj.heroId);

        if (isInTeam)//현재팀에 존재할때 팀에서 제외시킴.
        {
            currentTeam.Remove(currentTeam.Find(h => h.heroId == btnObj.heroId));
        }
        renewLowerData();
        renewSelectionOfUpperHero();
    }

    public bool checkInTeam(HeroDBEntity hero)
    {
        return checkInTeam(hero.heroId);
    }

    /// <summary>
    /// Null entries are skipped, so empty slots never match an id.
    /// </summary>
    public bool checkInTeam(int heroId)
    {
        foreach (HeroDBEntity heroDB in currentTeam)
        {
            if(heroDB != null)
            if (heroDB.heroId == heroId)
                return true;
        }
        return false;
    }


    /// <summary>
    /// Counts only non-null heroes. For example, [A, null, B] with three heroes per team counts
    /// two, so the team is not full.
    /// </summary>
    public bool CheckTemplateTeamIsFullUp()
    {
        //영웅이 꽉참
        if (currentTeam.Where(c=>c != null).Count() >= GameDefinitions.Instance.HEROES_PER_TEAM) 
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Needs a full team. With friends allowed, it asks for 10 plus the friend count of leaders and
    /// continues in getLeaderListCallback. Otherwise it starts at once.
    /// </summary>
    public void onClickGetLeaderListButton()
    {
        if (CheckTemplateTeamIsFullUp() == false)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.HeroPerTeamNotMatched, 1.5f);
            return;
        }

        if(shouldInviteFriend)
        {
            int friendCount = 0;
            if (DataManager.Instance.friendList != null)
            {
                friendCount = DataManager.Instance.friendList.Count;
            }
            var leaderList_ClientRequest = new GetLeaderListClientRequest(10 + friendCount, getLeaderListCallback);
            leaderList_ClientRequest.doGopSendRequest();
        }
        else
        {
            Instance.onClick_GO_or_GO();
        }
    }

    public void getLeaderListCallback(GetLeaderListResponse response)
    {
        int totalTeamLevel = 0;
        for (int i = 0; i < currentTeam.Count; ++i)
        {
            if (currentTeam[i] != null)
                totalTeamLevel += currentTeam[i].levelData.level;
        }

        // Integer average over non-null heroes: levels 30, 31 and 33 give 94 / 3 = 31.
        int teamAverageLevel = totalTeamLevel / currentTeam.Where(c => c != null).Count();

        // The popup shows the leader list along with the team's average level.
        UI_SelectFriendPopUp.Instance.Show(response, teamAverageLevel);
    }

	#endregion
}
