/*
 * Test screen for far-quest battles. It reuses the base class's ally hero panels and adds a
 * monster level stepper that wraps within 1..100 and a stage picker over the far-quest stage
 * table. It then builds a FarQuestFightData and loads the battle scene. Start replaces the base
 * Start completely, so chapters, stages and enemy panels are never set up here. Every change goes
 * through refreshData, which rewrites both labels and redraws all panels.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class FarQuestFakeDataPreparer : IngameFakeDataPrepare {
    public Text txtMonsterLevel;
    public Text txtMonsterStage;

    private int MIN_LEVEL = 1;
    int MAX_LEVEL = 100;
    int total;
    private int currentLevel = 1;

    private int currentStageIndex;

    public override void Start () {
        foreach(FakeHeroPanel heroPanel in heroPanels) {
            heroPanel.init();
            setNextHero(heroPanel, true);
        }

        // With 1..100 this gives 100 levels. The wrap arithmetic below works on the 0-based offset
        // from MIN_LEVEL.
        total = (MAX_LEVEL - MIN_LEVEL) + 1;
        currentLevel = MIN_LEVEL;

        currentStageIndex = 0;

        refreshData();
    }

    public void MonsterLevel_OnClick(bool isPlus) {
        int amount = (isPlus) ? 1 : -1;
        // Adding total keeps the left side non-negative, since C# % keeps the sign of the
        // dividend. From 1 going down: (0+100-1)%100=99, plus 1 gives 100. From 100 going up:
        // (99+100+1)%100=0, plus 1 gives 1.
        currentLevel = ((currentLevel - MIN_LEVEL + total + amount) % total);
        currentLevel += MIN_LEVEL;

        refreshData();
    }

    public void MonsterLevel10_OnClick(bool isPlus) {
        int amount = (isPlus) ? 10 : -10;
        // Adding total once is enough because the step of 10 is smaller than total. From 5 going
        // down: (4+100-10)%100=94, plus 1 gives 95.
        currentLevel = ((currentLevel - MIN_LEVEL + total + amount) % total);
        currentLevel += MIN_LEVEL;

        refreshData();
    }

    public void monsterStage_OnClick(bool isPlus) {
        // This local total hides the level-count field and is read fresh from the stage table on
        // each click.
        int total = Dorvimex.Core.Data.DataWithIDManager<FarQuestStageExcelEntity, int>.Instance.GetList.Count;
        int amount = (isPlus) ? 1 : -1;
        // This is the same wrap as the level stepper but 0-based. With 3 stages and index 0, going
        // down gives (0+3-1)%3=2.
        currentStageIndex = ((currentStageIndex + total + amount) % total);

        refreshData();
    }

    private void refreshData() {
        txtMonsterLevel.text = currentLevel.ToString();
        // The label shows the stage entity's id, not the list position.
        txtMonsterStage.text = Dorvimex.Core.Data.DataWithIDManager<FarQuestStageExcelEntity, int>.Instance.GetList[currentStageIndex].id.ToString();
        foreach(FakeHeroPanel heroPanel in heroPanels) {
            heroPanel.refreshData();
        }
    }

    public void btnFarQuestGo_OnClcik () {
        var farQuestFightData = new FarQuestFightData();
        farQuestFightData.enemyData = new FarQuestEnemyDBEntity();
        farQuestFightData.enemyData.enemyId =
            Dorvimex.Core.Data.DataWithIDManager<FarQuestStageExcelEntity, int>.Instance.GetList[currentStageIndex].id;
        farQuestFightData.enemyData.enemyWaveCount = 1;
        farQuestFightData.monsterLevel = currentLevel;

        farQuestFightData.farQuestProgress = 1;
        farQuestFightData.farQuestStartWave = 0;

        foreach(FakeHeroPanel heroPanel in heroPanels) {
            // Each click gives every hero new fight data, replacing any left from an earlier run.
            heroPanel.heroData.farQuestFightData = new SingleHeroFightData(heroPanel.heroData.heroId, 100, 0);
            farQuestFightData.playerHeroTeam.heroList.Add(heroPanel.heroData.heroId, heroPanel.heroData.farQuestFightData);

            // The panel's hero data overwrites any entry with the same id in the player's hero
            // dictionary, so the battle scene finds these heroes.
            DataManager.Instance.GetPlayerData.heroDictionary[heroPanel.heroData.heroId] = heroPanel.heroData;
        }

        ChangeSceneHelper.goToBattle(farQuestFightData, SceneName.Temp_FakeFarQuest.ToString());
    }
}
