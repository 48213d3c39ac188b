/*
 * Test screen for arena PvP over Photon. The Go click builds ArenaFightData from the ally panels,
 * registers callbacks, and connects with a random player name. From there the flow runs: joining
 * the lobby leads to JoinRandomRoom, and joining a room sets an "o" property of 1 for the master
 * client or 2 for others. A non-master starts the data exchange at once, while the master starts
 * it when another player joins. The exchange takes the opponent's enemy data, marks this player
 * ready, waits for the opponent to be ready, then flags the room and loads the battle scene.
 */
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Dorvimex.Core.Photon;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PVPFakeDataPrepare : IngameFakeDataPrepare {

    private ArenaFightData m_fightData;

    /// <summary>
    /// This replaces the base Start, so no chapter or stage setup happens on this screen.
    /// </summary>
    public override void Start() {
        //coop 測試從 gameroom 來的話要先離開 rom
        PhotonNetwork.Disconnect();

        foreach (FakeHeroPanel heroPanel in heroPanels) {
            heroPanel.init();
            setNextHero(heroPanel, true);
            heroPanel.refreshData();
        }

        foreach (FakeHeroPanel heroPanel in enemyPanels) {
            heroPanel.init();
            setNextHero(heroPanel, false);
            heroPanel.refreshData();
        }

        // destory loading scene
        if (SceneLoadingSystem.Instance != null && SceneLoadingSystem.Instance.gameObject != null) {
            SceneLoadingSystem.Instance.destroySceneLoadingObject();
        }
    }

    public void btnPVPGO_OnClick() {
        DataManager.Instance.fakeDataInitialize();
        var data = new ArenaFightData();
        data.playerHeroTeam = new HeroTeamDBEntity();

        foreach (FakeHeroPanel heroPanel in heroPanels) {
            var heroId = heroPanel.heroData.heroId;
            data.playerHeroTeam.heroList.Add(heroId, new SingleHeroFightData(heroId, 100, 0));
            DataManager.Instance.GetPlayerData.heroDictionary[heroId] = heroPanel.heroData;
        }
        var enemyData = new List<HeroDBEntity>();
        var packageHeroTeam = new HeroTeamDBEntity();
        // The enemy list copies this player's own ally heroes. It only fills the slot until
        // AddOtherPlayerData replaces enemyData with the opponent's.
        foreach (FakeHeroPanel heroPanel in heroPanels) {
            enemyData.Add(heroPanel.heroData);
            packageHeroTeam.heroList.Add(heroPanel.heroData.heroId, new SingleHeroFightData(heroPanel.heroData.heroId, 100, 0));
        }

        data.enemyData = new PlayerArenaData(new PlayerDBEntity(), new HeroTeamDBEntity(), enemyData);

        // Kept so the coroutine can finish the same fight data after the network callbacks.
        m_fightData = data;

        // Unity's int Random.Range excludes the upper bound, so rnd is in 0..99999. It is used
        // both in the player name and as an argument.
        int rnd = Random.Range(0, 100000);
        // All three callbacks are registered before connecting so that none of the events that
        // follow are missed.
        CoopPhotonManager.Instance.onJoinedLobbyCallback = OnJoinLobby_Callback;
        CoopPhotonManager.Instance.onOtherJoinedRoomCallback = OnOtherJoinRoom_Callback;
        CoopPhotonManager.Instance.onJoinedRoomCallback = OnJoinRoom_Callback;

        CoopPhotonManager.Instance.ConnectToMasterServer("Player" + rnd, data, rnd);
    }

    void OnJoinLobby_Callback() {
        CoopPhotonManager.Instance.JoinRandomRoom();
    }

    void OnJoinRoom_Callback() {

        //設定是房主還是玩家
        if (!PhotonNetwork.isMasterClient) {
            // The master is already in the room, so the joining client can read its data right
            // away. The master instead waits for OnOtherJoinRoom_Callback.
            PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "o", 2 } });
            StartCoroutine(AddOtherPlayerData());
        } else {
            PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "o", 1 } });
        }
    }

    void OnOtherJoinRoom_Callback(PhotonPlayer player) {
        StartCoroutine(AddOtherPlayerData());
    }

    IEnumerator AddOtherPlayerData() {
        PhotonPlayer otherPlayer = null;
        // Picks the first non-local player in the list. otherPlayer stays null if no such player
        // exists.
        foreach (PhotonPlayer player in PhotonNetwork.playerList) {
            if (!player.IsLocal) {
                otherPlayer = player;
                break;
            }
        }

        // The opponent's custom properties hold its ArenaFightData as a serialized string under
        // "ArenaFightData". Only that data's enemyData is copied into this side's fight data.
        ArenaFightData otherFightData = OperationBase.Deserialize<ArenaFightData>((string)otherPlayer.CustomProperties["ArenaFightData"]);
        m_fightData.enemyData = otherFightData.enemyData;

        Hashtable ht = new Hashtable();
        ht.Add("isReady", true);
        // Ready is published before the wait below. If both clients waited first, neither would
        // ever see the other as ready.
        PhotonNetwork.player.SetCustomProperties(ht);

        //等到對方玩家 load 好之後開始遊戲
        while (!(bool)(otherPlayer.CustomProperties["isReady"])) {
            // Polls the opponent's flag every 0.2 seconds instead of every frame.
            yield return new WaitForSeconds(0.2f);
        }

        GameStart();
    }

    void GameStart() {
        //Room Status : start
        Room r = PhotonNetwork.room;

        Hashtable ht = new Hashtable();
        ht.Add("b", true);
        // Both clients reach GameStart, so each one sets the room's "b" flag.
        r.SetCustomProperties(ht);

        //設定場景並載入等待遊戲開始
        ChangeSceneHelper.goToBattle(m_fightData, SceneName.Temp_FakePVP.ToString(), true);
    }

    /// <summary>
    /// Offline variant with no network step: the enemy team is read from the enemy panels and the
    /// battle scene loads at once.
    /// </summary>
    public void btnPVPGO_OnClick_old() {
        DataManager.Instance.fakeDataInitialize();
        var data = new ArenaFightData();
        data.playerHeroTeam = new HeroTeamDBEntity();

        foreach(FakeHeroPanel heroPanel in heroPanels) {
            var heroId = heroPanel.heroData.heroId;
            data.playerHeroTeam.heroList.Add(heroId, new SingleHeroFightData(heroId, 100, 0));
            DataManager.Instance.GetPlayerData.heroDictionary[heroId] = heroPanel.heroData;
        }
        var enemyData = new List<HeroDBEntity>();
        var packageHeroTeam = new HeroTeamDBEntity();
        foreach(FakeHeroPanel heroPanel in enemyPanels) {
            enemyData.Add(heroPanel.heroData);
            packageHeroTeam.heroList.Add(heroPanel.heroData.heroId, new SingleHeroFightData(heroPanel.heroData.heroId, 100, 0));
        }

        data.enemyData = new PlayerArenaData(new PlayerDBEntity(), new HeroTeamDBEntity(), enemyData);
        ChangeSceneHelper.goToBattle(data, SceneName.Temp_FakePVP.ToString(),false);
    }
}
