/*
 * Displays a puzzle event made of two puzzles, normal and rare, whose filled pieces come from the
 * player's weighted-gift purchase records. It also shows each puzzle's completion bonus items, the
 * weighted gifts buyable now and, when one is found, a leaderboard. Show finds the first running
 * Puzzle operation for the player's server and time, and it opens the panel only when one exists.
 * Every later step reads that operation. updateUI rebuilds everything: puzzle prefabs, bonus
 * grids, piece status, gift list and claim buttons. It then requests the leaderboard, which a
 * callback fills in later. While the panel is shown, WeightedGiftObserver changes rerun updateUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using UnityEngine.UI;

public class UI_PuzzlePopup : MultiUIPopUpPanel, IBlackGroundOnClick {

    private Dictionary<int, UnityEngine.GameObject> normalPuzzleMasks = new Dictionary<int, UnityEngine.GameObject> ();
    private Dictionary<int, UnityEngine.GameObject> rarePuzzleMasks = new Dictionary<int, UnityEngine.GameObject> ();

    /// <summary>
    /// Maps piece position to true for each position found in the purchase records; positions never
    /// recorded are absent rather than false. Both maps are cleared and refilled on every updateUI.
    /// </summary>
    private Dictionary<int, bool> normalPuzzleStatus = new Dictionary<int, bool> ();
    private Dictionary<int, bool> rarePuzzleStatus = new Dictionary<int, bool> ();

    public UnityEngine.GameObject normalPuzzleContainer;
    public Button normalPuzzleGetBonus;
    public UnityEngine.
    GameObject normalPuzzleComplete;
    public UnityEngine.GameObject rarePuzzleContainer;
    public UnityEngine.GameObject normalPuzzleBonus;
    public UnityEngine.GameObject normalPuzzleBonusGrid;
    public Button rarePuzzleGetBonus;
    public UnityEngine.GameObject rarePuzzleComplete;
    public UnityEngine.GameObject rarePuzzleBonus;
    public UnityEngine.GameObject rarePuzzleBonusGrid;
    public UnityEngine.GameObject weightedGiftGrid;
    public RankMember selfData;
    public UnityEngine.GameObject rankArea;
    public UI_XOperation_Timer operationTimer;

    /// <summary>
    /// Running Puzzle operation chosen in Show. Its key selects the purchase records, and its
    /// generator_key selects the puzzle parameters and the gift table.
    /// </summary>
    private XOperationBase m_weightedGiftOperationBase;
    /// <summary>
    /// Leaderboard operation whose generator_key matches the puzzle parameters; while it is null,
    /// updateUI sends no leaderboard request.
    /// </summary>
    private XOperationBase m_leaderboardOP;
    /// <summary>
    /// Set by the leaderboard callback and passed on to the leaderboard info popup.
    /// </summary>
    private XopLeaderboardExcelEntity m_leaderboardExcelEntity;

    /// <summary>
    /// Distinct gift IDs that appear in the purchase records; used to flag gifts as already bought.
    /// </summary>
    private List<int> m_alreadyBuyGiftIdList;
    private Puzzle m_normalPuzzle;
    private Puzzle m_rarePuzzle;
    private GetPuzzleBonusType m_GetPuzzleBonusType;

    private static UI_PuzzlePopup m_instance;

    public override void Initialize () {
        base.Initialize ();
    }

    public static UI_PuzzlePopup Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PuzzlePopup> ();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// The panel stays hidden when no Puzzle operation is running. Data is built before base.Show,
    /// so the panel opens already filled.
    /// </summary>
    public void Show() {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        m_weightedGiftOperationBase = XOperationBaseManager.Instance.GetFirstWorkXOPByType (XOpeartionType.Puzzle, playerData.playerDBEntity.serverId, playerData.synchronizedNowTime);
        if (m_weightedGiftOperationBase != null) {
            setData ();
            base.Show (true);
        }
    }

	protected override void OnShow () {
        // ToString() of this component is the observer key, and OnHide removes it with the same
        // key. Refreshes therefore happen only while the panel is visible.
        WeightedGiftObserver.Instance.registerObserver (ToString(), () => {
            onDataChange ();
        });
		base.OnShow ();
	}

	protected override void OnHide () {
        WeightedGiftObserver.Instance.removeObserver (ToString ());
		base.OnHide ();
	}

	private void onDataChange(){
        updateUI ();
	}

	public override void RenewData () {
		base.RenewData ();
	}

    private void setData(){
        updateUI ();
    }

    /// <summary>
    /// intPuzzle must run first, because it recreates the Puzzle components that
    /// refreshPuzzleStatus later updates. The status maps are cleared so that positions from an
    /// earlier refresh do not linger.
    /// </summary>
    private void updateUI(){
        intPuzzle ();
        normalPuzzleStatus.Clear ();
        rarePuzzleStatus.Clear ();
        List<XOperation_WeightedGiftRecord> records;
        // TryGetValue leaves records null when the player has none for this operation key; then no
        // piece is marked and no gift is flagged.
        DataManager.Instance.GetPlayerData.xopWeightedGiftRecords.TryGetValue (m_weightedGiftOperationBase.key, out records);

        m_alreadyBuyGiftIdList = new List<int> ();
        if (records != null) {
            foreach (XOperation_WeightedGiftRecord record in records) {
                // A negative site means the record filled no piece of that puzzle. For example,
                // normalPuzzleSite 2 with rarePuzzleSite -1 marks normal piece 2 only.
                if (record.normalPuzzleSite >= 0) {
                    normalPuzzleStatus [record.normalPuzzleSite] = true;
                }
                if (record.rarePuzzleSite >= 0) {
                    rarePuzzleStatus [record.rarePuzzleSite] = true;
                }

                if (!m_alreadyBuyGiftIdList.Contains (record.giftId)) {
                    m_alreadyBuyGiftIdList.Add (record.giftId);
                }
            }
        }
        refreshPuzzleStatus ();

        setWeightedGiftList ();
        refreshGetBonusButton ();

        // The request is asynchronous; onXOpLeaderboardCallback draws the result.
        if (m_leaderboardOP != null) {
            XOpGetLeaderBoard_ClientRequest getRequest = new XOpGetLeaderBoard_ClientRequest (m_leaderboardOP.key, onXOpLeaderboardCallback);
            getRequest.doGopSendRequest ();
        }
    }

    /// <summary>
    /// Looks up the puzzle parameters by the operation's generator_key. If none exist, the existing
    /// puzzles, bonus grids and leaderboard operation are left as they are, and only the timer is
    /// updated. Otherwise each container is emptied and refilled.
    /// </summary>
    private void intPuzzle(){
        XOperation_PuzzleParam operation_PuzzleParam = null;
        XOperation_PuzzleParamManager.Instance.byOperationTable.TryGetValue (m_weightedGiftOperationBase.generator_key, out operation_PuzzleParam);

        if (operation_PuzzleParam != null) {
            DestroyAllChildGameObject (normalPuzzleContainer);
            UnityEngine.GameObject normalPuzzlePrefab = UI_PrefabLoader.Load ("Puzzle", normalPuzzleContainer, GetType ());
            m_normalPuzzle = normalPuzzlePrefab.GetComponent<Puzzle> ();
            // Each puzzle gets a name, its piece count and the first bonus item; LINQ First()
            // throws if the bonus list is empty.
            m_normalPuzzle.createPuzzleMask ("UI_PuzzlePopup_NormalPuzzle", operation_PuzzleParam.normalPuzzleCount, operation_PuzzleParam.normalBonus.First ());

            DestroyAllChildGameObject (rarePuzzleContainer);
            UnityEngine.GameObject rarePuzzlePrefab = UI_PrefabLoader.Load ("Puzzle", rarePuzzleContainer, GetType ());
            m_rarePuzzle = rarePuzzlePrefab.GetComponent<Puzzle> ();
            m_rarePuzzle.createPuzzleMask ("UI_PuzzlePopup_RarePuzzle", operation_PuzzleParam.rarePuzzleCount, operation_PuzzleParam.rareBonus.First ());

            PlayerData playerData = DataManager.Instance.GetPlayerData;
            List<XOperationBase> lbs = XOperationBaseManager.Instance.GetWorkXOPByType (XOpeartionType.LeaderBoard, playerData.playerDBEntity.serverId, playerData.synchronizedNowTime);
            // The loop does not break, so the last running leaderboard with a matching
            // generator_key is kept.
            foreach (XOperationBase op in lbs) {
                if (op.generator_key == operation_PuzzleParam.leaderBoard_generator_key) {
                    m_leaderboardOP = op;
                }
            }

            DestroyAllChildGameObject (normalPuzzleBonusGrid);
            foreach (ItemDBEntity item in operation_PuzzleParam.normalBonus) {
                ItemObject itemObj = UI_PrefabLoader.Load (PrefabName.ItemObject, normalPuzzleBonusGrid, GetType ()).GetComponent<ItemObject> ();
                itemObj.setItem (item);
                itemObj.setDisplayParameter (true, true, true, true);
            }

            DestroyAllChildGameObject (rarePuzzleBonusGrid);
            foreach (ItemDBEntity item in operation_PuzzleParam.rareBonus) {
                ItemObject itemObj = UI_PrefabLoader.Load (PrefabName.ItemObject, rarePuzzleBonusGrid, GetType ()).GetComponent<ItemObject> ();
                itemObj.setItem (item);
                itemObj.setDisplayParameter (true, true, true, true);
            }
        }

        // The timer is set even when no puzzle parameters were found.
        operationTimer.setData (m_weightedGiftOperationBase);
    }

    private void refreshPuzzleStatus(){
        if (m_normalPuzzle != null) {
            m_normalPuzzle.refreshPuzzleStatus (normalPuzzleStatus);
        }
        if (m_rarePuzzle != null) {
            m_rarePuzzle.refreshPuzzleStatus (rarePuzzleStatus);
        }
    }

    /// <summary>
    /// Shows the intersection of two sets: gifts in the player's weightedGiftList that can be
    /// bought at the synchronized time, and entries configured for this operation's generator_key.
    /// For example, available IDs {5,7} and table keys {5,6} show only gift 5.
    /// </summary>
    private void setWeightedGiftList(){
        List<int> availibleWeightedGifts = new List<int>();
        foreach (WeightedGiftDBEntity weightedGiftDBEntity in DataManager.Instance.GetPlayerData.weightedGiftList) {
            if (weightedGiftDBEntity.IsAvailableToBuyAtTime (DataManager.Instance.GetPlayerData.synchronizedNowTime)) {
                availibleWeightedGifts.Add (weightedGiftDBEntity.weightedGiftId);
            }

        }

        DestroyAllChildGameObject (weightedGiftGrid);
        Dictionary<int, XOperation_WeightedGift> operationList;
        XOperation_WeightedGiftManager.Instance.byOperationTable.TryGetValue (m_weightedGiftOperationBase.generator_key, out operationList);

        if (operationList != null) {
            foreach (KeyValuePair<int, XOperation_WeightedGift> entry in operationList) {
                if (!availibleWeightedGifts.Contains (entry.Key)) {
                    continue;
                }
                XOperation_WeightedGift operation = entry.Value;
                UnityEngine.GameObject weightedGiftObj = UI_PrefabLoader.Load ("PersonalGiftSItem", weightedGiftGrid, GetType ());
                PersonalGiftSItem personalGiftSItem = weightedGiftObj.GetComponent<PersonalGiftSItem> ();
                // Each item is told whether its giftId appears among the gifts already bought.
                personalGiftSItem.setData (operation.giftId, m_alreadyBuyGiftIdList.Contains (operation.giftId));
            }
        }
    }

    /// <summary>
    /// Looks up the leaderboard table entry by response.excelId. When no entry is found, the rank
    /// area stays empty and the player's own row is initialized without data.
    /// </summary>
    private void onXOpLeaderboardCallback(XOpGetLeaderBoardResponse response){
        m_leaderboardExcelEntity = DataWithIDManager<XopLeaderboardExcelEntity, int>.Instance.GetDataByID (response.excelId);
        DestroyAllChildGameObject (rankArea.gameObject);
        if (m_leaderboardExcelEntity != null) {
            foreach (XOperation_LeaderBoard_Record record in response.rankRecords.Values) {
                UnityEngine.GameObject rankMemberObj = UI_PrefabLoader.Load ("PuzzleRankMember", rankArea.gameObject, GetType ());
                rankMemberObj.GetComponent<RankMember> ().init (record, m_leaderboardExcelEntity);
            }
            selfData.init (response.selfRecord, m_leaderboardExcelEntity);
        } else {
            selfData.init ();
        }
    }

    /// <summary>
    /// Runs the client-side check of GetPuzzleBonusGOP for each puzzle type. A claim button is
    /// interactable only when its check reports general success. The complete marker shows when the
    /// operation's result is GiftAlreadyGet.
    /// </summary>
    private void refreshGetBonusButton(){
        GetPuzzleBonusGOP normalPuzzleBonusGOP = new GetPuzzleBonusGOP (m_weightedGiftOperationBase, GetPuzzleBonusType.Normal);
        GameOPResultCode normalResultCode = normalPuzzleBonusGOP.check (DataManager.Instance.GetPlayerData);
        normalPuzzleGetBonus.interactable = normalResultCode.IsGeneralSuccsess ();
        normalPuzzleComplete.SetActive (normalPuzzleBonusGOP.result == GameOPResultCode.GiftAlreadyGet);

        GetPuzzleBonusGOP rarePuzzleBonusGOP = new GetPuzzleBonusGOP (m_weightedGiftOperationBase, GetPuzzleBonusType.Rare);
        GameOPResultCode rareResultCode = rarePuzzleBonusGOP.check (DataManager.Instance.GetPlayerData);
        rarePuzzleGetBonus.interactable = rareResultCode.IsGeneralSuccsess ();
        rarePuzzleComplete.SetActive (rarePuzzleBonusGOP.result == GameOPResultCode.GiftAlreadyGet);
    }

    public void onGetNormalPuzzleBonusClick(){
        getPuzzleBonus(GetPuzzleBonusType.Normal);
    }

    public void onGetRarePuzzleBonusClick(){
        getPuzzleBonus(GetPuzzleBonusType.Rare);
    }

    public void onLeaderboardInfoClick(){
        UI_LeaderboardInfoPopup.Instance.Show (m_leaderboardOP, m_leaderboardExcelEntity);
    }

    /// <summary>
    /// The selected type is stored before the claim request is sent to the server with the current
    /// operation.
    /// </summary>
    private void getPuzzleBonus(GetPuzzleBonusType puzzleBonusType){
        m_GetPuzzleBonusType = puzzleBonusType;
        GetPuzzleBonus_ClientRequest getRequest = new GetPuzzleBonus_ClientRequest (m_weightedGiftOperationBase, puzzleBonusType, callback);
        getRequest.doGopSendRequest ();
    }

    void callback(GetPuzzleBonusResponse response){
    }

    /// <summary>
    /// Toggles the normal bonus preview on each click.
    /// </summary>
    public void onNormalPuzzleClick(){
        normalPuzzleBonus.SetActive (!normalPuzzleBonus.activeSelf);
    }
    /// <summary>
    /// Toggles the rare bonus preview on each click.
    /// </summary>
    public void onRarelPuzzleClick(){
        rarePuzzleBonus.SetActive (!rarePuzzleBonus.activeSelf);
    }

    public void BlackBackground_OnClick() {
        Hide (true);
    }


}
