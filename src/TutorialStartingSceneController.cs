using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using UnityEngine;

/// <summary>
/// Controller of the tutorial starting scene: it starts the tutorial's fight, the stage of the battle
/// tutorial's steps fought by the tutorial heroes, whose end leads back to the start scene. A new
/// player's account is marked as past the first tutorial as it starts. The login panel sets
/// staticForceTutorial to replay the tutorial whatever the saved progress says, changing nothing.
/// </summary>
public class TutorialStartingSceneController : MonoBehaviour
{
    public static bool staticForceTutorial = false;

    void Start()
    {
        if (SceneLoadingSystem.Instance != null && SceneLoadingSystem.Instance.gameObject != null)
        {
            SceneLoadingSystem.Instance.destroySceneLoadingObject();
        }

        if (staticForceTutorial || DataManager.Instance.GetPlayerData == null)
        {
            DataManager.Instance.fakeDataInitialize();
        }
        else
        {
            markFirstTutorialSeen(DataManager.Instance.GetPlayerData.playerDBEntity);
        }
        staticForceTutorial = false;

        // The tutorial heroes join the client's copy for the fight only; the next login reads the account again.
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        NormalFightData fightData = new NormalFightData(BattleTutorialExcelManager.Instance.GetList[0].triggerStageId);
        fightData.playerHeroTeam = new HeroTeamDBEntity();
        foreach (int heroId in GameDefinitions.Instance.fakeData_AllowHeroID.GetRange(0, GameDefinitions.Instance.HEROES_PER_TEAM))
        {
            if (!playerData.heroDictionary.ContainsKey(heroId))
            {
                playerData.heroDictionary[heroId] = new HeroDBEntity { heroId = heroId, rank = 1, star = HeroExcelManager.Instance.GetDataByID(heroId).startingStar };
            }
            fightData.playerHeroTeam.heroList.Add(heroId, new SingleHeroFightData(heroId));
        }
        fightData.itemList = new List<ItemDBEntity>();
        ChangeSceneHelper.goToBattle(fightData, SceneName.TutorialStartingScene.ToString());
    }

    /// <summary>
    /// The display flag keeps every tutorial it showed (a flag of 0 shows them all) but the first.
    /// </summary>
    private static void markFirstTutorialSeen(PlayerDBEntity player)
    {
        int flag = 0;
        foreach (TutorialDisplayFlags tutorial in Enum.GetValues(typeof(TutorialDisplayFlags)))
        {
            if (tutorial != TutorialDisplayFlags.FIRST_TUTORIAL && player.getTutorialDisplayFlagSingle((int)tutorial))
            {
                flag |= 1 << (int)tutorial;
            }
        }
        // A flag of 0 would show them all again: with none left to show, a bit past the tutorials is kept.
        if (flag == 0)
        {
            flag = 1 << Enum.GetValues(typeof(TutorialDisplayFlags)).Length;
        }
        player.tutorialDisplayFlag = flag;
        DorvimexPhotonClient.Instance.SendRequest(new ChangeTutorialFlagRequest(flag));
    }
}
