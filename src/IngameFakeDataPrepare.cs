/*
 * Base test screen for campaign battles. The user steps through campaign chapters and their stages
 * and cycles ally and enemy hero ids through the allowed list. btnGO_OnClick then builds a
 * NormalFightData from the chosen stage and ally heroes and loads the battle scene. Stages are
 * cached per chapter: changing the chapter clears the cache, and showStage or stageChange_OnClick
 * reloads it lazily. Subclasses override Start but reuse the panel lists and the hero cycling,
 * which keeps each side free of duplicate ids.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class IngameFakeDataPrepare : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so Instance is null until an instance has awakened and then points to the last
    /// one that did.
    /// </summary>
    private static IngameFakeDataPrepare _instance;
    public List<FakeHeroPanel> heroPanels = new List<FakeHeroPanel>();
    public List<FakeHeroPanel> enemyPanels = new List<FakeHeroPanel>();

    public Text txtErrorMessage;

    public Text txtChapter;
    List<CampaignChapterExcelEntity> chapters;
    int chapterIndex;
    CampaignChapterExcelEntity chapterData;

    public Text txtStage;
    SortedDictionary<int,CampaignStageExcelEntity> stages;
    int stageIndex;
    CampaignStageExcelEntity stageData;

    public static IngameFakeDataPrepare Instance {
        get {
            return _instance;
        }
    }

    void Awake() {
        _instance = this;
    }

    public virtual void Start () {
        chapters = CampaignChapterExcelManager.Instance.GetList;
        chapterIndex = 0;
        // A null or empty chapter list leaves chapterData null, which makes showStage do nothing
        // and btnGO_OnClick refuse to start.
        if(chapters != null && chapters.Count > 0) {
            chapterData = chapters[chapterIndex];
            txtChapter.text = chapters[chapterIndex].ID.ToString();
        }

        stageIndex = 0;
        showStage();

        foreach(FakeHeroPanel heroPanel in heroPanels) {
            heroPanel.init();
            // setNextHero steps forward from the panel's current id. If that id is not in the
            // allowed list, IndexOf gives -1 and the panel gets the first allowed id.
            setNextHero(heroPanel, true);
            heroPanel.refreshData();
        }

        foreach(FakeHeroPanel heroPanel in enemyPanels) {
            heroPanel.init();
            setNextHero(heroPanel, false);
            heroPanel.refreshData();
        }

        // destory loading scene
        if (SceneLoadingSystem.Instance != null && SceneLoadingSystem.Instance.gameObject != null) {
            SceneLoadingSystem.Instance.destroySceneLoadingObject();
        }
    }

    public void btnGO_OnClick() {
        // stageData stays null when there is no chapter, so this check covers both setup failures.
        if(chapterData == null || stageData == null) {
            UIDebugLog("Chapter or stage error!");
            return;
        }

        DataManager.Instance.fakeDataInitialize();
        var data = new NormalFightData();
        data.id = stageData.ID;
        data.star = 0;

        data.playerHeroTeam = new HeroTeamDBEntity();

        foreach(FakeHeroPanel heroPanel in heroPanels) {
            int heroId = heroPanel.heroData.heroId;
            data.playerHeroTeam.heroList.Add(heroId, new SingleHeroFightData(heroId, 100, 0));
            // The panel's hero data overwrites any entry with the same id in the player's hero
            // dictionary, so the battle scene finds these heroes.
            DataManager.Instance.GetPlayerData.heroDictionary[heroId] = heroPanel.heroData;
        }

        data.itemList = data.stageData.getRandomDropItems();

        ChangeSceneHelper.goToBattle(data, SceneName.Temp_FakeData.ToString());
    }

    public void btnBack_Click() {
        ChangeSceneHelper.gotoTutorial();
    }

    public void chapterChange_OnClick(bool isPlus) {
        if(chapters != null && chapters.Count > 0) {
            int amount = (isPlus) ? 1 : -1;
            // Adding Count keeps the dividend non-negative. With 3 chapters and index 0, going
            // down gives (0+3-1)%3=2.
            chapterIndex = (chapterIndex + chapters.Count + amount) % chapters.Count;
            txtChapter.text = chapters[chapterIndex].ID.ToString();
            chapterData = chapters[chapterIndex];
            // Clearing the cache makes showStage fetch the new chapter's stages instead of showing
            // the old chapter's.
            stages = null;
            stageIndex = 0;
            showStage();
        }
    }

    public void stageChange_OnClick(bool isPlus) {
        if(chapterData == null) return;
        // The cache is loaded lazily when stage buttons are pressed before any stage list has been
        // read.
        if(stages == null) {
            stages = CampaignStageExcelManager.Instance.getStagesInOneChapter(chapterData.ID);
            stageIndex = 0;
        }
        if(stages != null && stages.Count > 0) {
            int amount = (isPlus) ? 1 : -1;
            stageIndex = (stageIndex + stages.Count + amount) % stages.Count;
            showStage();
        }
    }

    /// <summary>
    /// stageIndex is a position in the chapter's stage keys, not a stage id.
    /// </summary>
    void showStage() {
        if(chapterData != null) {
                        if(stages == null) {
                stages = CampaignStageExcelManager.Instance.getStagesInOneChapter(chapterData.ID);
                stageIndex = 0;
            }

            // SortedDictionary keys come out in ascending order. For example, with keys
            // {101,102,105} and stageIndex 2, this picks 105.
            int index = stages.Keys.ToList()[stageIndex];
            if(stages.ContainsKey(index)) {
                stageData = stages[index];
                txtStage.text = index.ToString();
            } else {
                stageData = null;
                txtStage.text = "?";
            }
        }
    }

    /// <summary>
    /// Shows the message in the on-screen error text instead of the console.
    /// </summary>
    void UIDebugLog(string errorText) {
        txtErrorMessage.text = errorText;
    }

    /// <summary>
    /// Steps one place back in the allowed list, wrapping around, and repeats while any two panels
    /// on that side share an id. With list [1,2,3] and current id 1: (0-1+3)%3=2, so the new id is
    /// 3.
    /// </summary>
    public void setLastHero(FakeHeroPanel heroPanel, bool isAlly) {
        int currentId = heroPanel.heroData.heroId;
        List<int> allowHeroId = GameDefinitions.Instance.fakeData_AllowHeroID;
        int index = allowHeroId.IndexOf(currentId);
        index = (index - 1 + allowHeroId.Count) % allowHeroId.Count;
        heroPanel.heroData.heroId = allowHeroId[index];

        if(isAlly) {
            if(isHeroSelectDuplicate(heroPanels)) {
                setLastHero(heroPanel, isAlly);
            }
        } else {
            if(isHeroSelectDuplicate(enemyPanels)) {
                setLastHero(heroPanel, isAlly);
            }
        }
    }

    /// <summary>
    /// Steps one place forward in the allowed list, wrapping around, and recurses while any two
    /// panels on that side share an id. With list [1,2,3] and current id 3: (2+1+3)%3=0, so the new
    /// id is 1.
    /// </summary>
    public void setNextHero(FakeHeroPanel heroPanel, bool isAlly) {
        int currentId = heroPanel.heroData.heroId;
        List<int> allowHeroId = GameDefinitions.Instance.fakeData_AllowHeroID;
        int index = allowHeroId.IndexOf(currentId);
        index = (index + 1 + allowHeroId.Count) % allowHeroId.Count;
        heroPanel.heroData.heroId = allowHeroId[index];

        if(isAlly) {
            if(isHeroSelectDuplicate(heroPanels)) {
                setNextHero(heroPanel, isAlly);
            }
        } else {
            if(isHeroSelectDuplicate(enemyPanels)) {
                setNextHero(heroPanel, isAlly);
            }
        }
    }

    /// <summary>
    /// Returns true at the first positive id seen twice. Ids of zero or below are skipped, so unset
    /// panels never count as duplicates, and an empty list gives false.
    /// </summary>
    protected bool isHeroSelectDuplicate(List<FakeHeroPanel> heroPanels) {

        var usedHero = new HashSet<int>();
        foreach(FakeHeroPanel heroPanel in heroPanels) {
            if(heroPanel.heroData.heroId <= 0) continue;
            if(usedHero.Contains(heroPanel.heroData.heroId)) {
                return true;
            }
            usedHero.Add(heroPanel.heroData.heroId);
        }
        return false;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void damageHealAmount() {
        var fightdata = new NormalFightData();
        List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>> list = fightdata.playerHeroTeam.getHeroAndDataList(DataManager.Instance.GetPlayerData);
        foreach (DorvimexTuple<HeroDBEntity, SingleHeroFightData> heroAndFightData in list) {
        }
    }
}
