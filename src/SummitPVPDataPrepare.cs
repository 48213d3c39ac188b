/*
 * Test screen for summit PvP, where each side has several teams of hero panels. init gives every
 * ally panel, then every enemy panel, consecutive allowed hero ids at exp 0, rank 1 and star 1.
 * Changing a hero opens FakeSelectHeroUI, which reads the team lists through Instance and calls
 * back onClick_changeHeroCallback. The detail panel shows one panel's hero and writes data back to
 * that remembered panel when closed. Go gathers each team's hero data into lists and loads the
 * battle scene.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class SummitPVPDataPrepare : MonoBehaviour {
    private static SummitPVPDataPrepare instance;
    public static SummitPVPDataPrepare Instance {
        get {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

	void Start () {
        init();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public FakeSelectHeroUI selectHeroUI;
    public FakeHeroPanel heroDetailPanel;
    private FakeHeroPanel targetHeroDetail;

    public List<SummitPVPHeroTeam> allyHeroTeam = new List<SummitPVPHeroTeam>();
    public List<SummitPVPHeroTeam> enemyHeroTeam = new List<SummitPVPHeroTeam>();

    public void init()
    {
        // set up init heroId
        int i = 0;
        foreach (SummitPVPHeroTeam heroTeam in allyHeroTeam) {
            foreach (FakeHeroPanel heroPanelData in heroTeam.heroes) {
                var heroData = new HeroDBEntity();
                // i runs across all teams on a side, so ids do not repeat within it. The allowed
                // list needs at least as many ids as the side has panels. For example, two teams
                // of three use indices 0..5.
                heroData.heroId = GameDefinitions.Instance.fakeData_AllowHeroID[i];
                heroData.exp = 0;
                heroData.rank = 1;
                heroData.star = 1;
                heroPanelData.heroData = heroData;
                heroPanelData.refreshData();

                i++;
            }   
        }

        // The enemy side counts from the first allowed id again, so it gets the same heroes as the
        // allies.
        i = 0;

        foreach (SummitPVPHeroTeam heroTeam in enemyHeroTeam) {
            foreach (FakeHeroPanel heroPanelData in heroTeam.heroes) {
                var heroData = new HeroDBEntity();
                heroData.heroId = GameDefinitions.Instance.fakeData_AllowHeroID[i];
                heroData.exp = 0;
                heroData.rank = 1;
                heroData.star = 1;
                heroPanelData.heroData = heroData;
                heroPanelData.refreshData();

                i++;
            }
        }

        // destory loading scene
        if (SceneLoadingSystem.Instance != null && SceneLoadingSystem.Instance.gameObject != null) {
            SceneLoadingSystem.Instance.destroySceneLoadingObject();
        }
    }

    public void onClick_GoButton()
    {
        DataManager.Instance.fakeDataInitialize();
        var allyHeroTeamData = new List<ListOfHeroDBEntity>();
        var enemyHeroTeamData = new List<ListOfHeroDBEntity>();

        foreach (SummitPVPHeroTeam heroTeam in allyHeroTeam)
        {
            var heroTeamData = new ListOfHeroDBEntity();
            foreach (FakeHeroPanel heroPanelData in heroTeam.heroes)
            {
                heroTeamData.heroes.Add(heroPanelData.heroData);
            }
            allyHeroTeamData.Add(heroTeamData);
        }

        foreach (SummitPVPHeroTeam heroTeam in enemyHeroTeam) {
            var heroTeamData = new ListOfHeroDBEntity();
            foreach (FakeHeroPanel heroPanelData in heroTeam.heroes) {
                heroTeamData.heroes.Add(heroPanelData.heroData);
            }
            enemyHeroTeamData.Add(heroTeamData);
        }

        // Only the first enemy team's heroes go into the opposing player data, so at least one
        // enemy team must exist.
        var summitArenaPlayerData = new PlayerSummitArenaData(DataManager.Instance.GetPlayerData.playerDBEntity, new HeroTeamDBEntity(), enemyHeroTeamData[0].heroes);

        var data = new SummitPVPFightData(allyHeroTeamData, enemyHeroTeamData, summitArenaPlayerData, 0);
        ChangeSceneHelper.goToBattle(data, SceneName.Temp_FakeSummitPVP.ToString());

    }

    public void onClick_Item_ChangeHero(FakeHeroPanel heroPanel)
    {
        // The popup is shown and then filled, and it hides itself once a hero is picked.
        selectHeroUI.gameObject.SetActive(true);
        selectHeroUI.init(heroPanel, onClick_changeHeroCallback);
    }

    public void onClick_changeHeroCallback(FakeHeroPanel heroPanel,int newHeroId)
    {
        // Only the id changes; exp, rank and star stay as they were.
        heroPanel.heroData.heroId = newHeroId;
        heroPanel.refreshData();
    }

    public void onClick_Item_Detail(FakeHeroPanel heroPanel)
    {
        // The source panel is remembered so that closing the detail view can write back to it.
        targetHeroDetail = heroPanel;
        heroDetailPanel.gameObject.SetActive(true);
        heroDetailPanel.heroData = heroPanel.heroData;
        heroDetailPanel.refreshData();
    }

    public void onCLick_Item_Detail_Close(FakeHeroPanel heroPanel)
    {
        heroDetailPanel.gameObject.SetActive(false);
        if (targetHeroDetail != null)
        {
            // targetHeroDetail is not cleared here, so a later close writes back to the same panel
            // again.
            targetHeroDetail.heroData = heroPanel.heroData;
            targetHeroDetail.refreshData();
        }
    }
}
