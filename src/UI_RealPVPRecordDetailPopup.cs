/*
 * A popup that lists the local player's real-PVP records as detail rows. If no records are cached
 * on the player data, it requests them from the server and builds the rows when the callback
 * arrives. Otherwise it builds them at once. The panel opens straight away in both cases. For each
 * row, the two rank widgets are filled from the record's pre-battle levels and exp before the row
 * itself is set up.
 */
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_RealPVPRecordDetailPopup : MultiUIPopUpPanel, IBlackGroundOnClick {
	public GridLayoutGroup itemGrid;

	private static UI_RealPVPRecordDetailPopup m_instance;
	/// <summary>
	/// The grid's cell width before the first widening, captured once.
	/// </summary>
	private float? m_baseCellWidth;
    public UI_RealPVPRecordDetailPopup() {
	}
	public static UI_RealPVPRecordDetailPopup Instance {
		get {
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RealPVPRecordDetailPopup>();
			}
			return m_instance;
		}
	}

	public void Show() {
		MultiUIPanelBase.DestroyAllChildGameObject (this.itemGrid.gameObject);

		if (DataManager.Instance.GetPlayerData.realPVPRecordList == null) {
			// The panel opens before the response arrives, so rows appear only once the callback
			// has stored the list.
			GetRealPVPRecord_ClientRequest getRequest = new GetRealPVPRecord_ClientRequest (this.onGetOpponentCallback, 10);
			getRequest.DoGOP_SendRequest ();
		} else {
			this.setRecordData();
		}
		
		Show (true);
	}

	public void onGetOpponentCallback(GetRealPVPRecordResponse response) {
		if (response.result == GameOPResultCode.Success) {
			// Only a successful response is cached and drawn. On failure the grid is left empty.
			DataManager.Instance.GetPlayerData.realPVPRecordList = response.record;
			this.setRecordData ();
		}
	}

	private void setRecordData() {
		List<RealPVPRecordDBEntity> recordDBEntities = DataManager.Instance.GetPlayerData.realPVPRecordList;

		foreach(RealPVPRecordDBEntity record in recordDBEntities) {
			GameObject prefab = UI_PrefabLoader.Load (typeof(PVPRecordDetail_SItem).ToString (), this.itemGrid.gameObject, this.GetType());
			PVPRecordDetail_SItem comp = prefab.GetComponent<PVPRecordDetail_SItem> ();
			// The row needs at least two RealPVPRank components, taken in hierarchy order.
			RealPVPRank[] realPVPRanks = prefab.GetComponentsInChildren<RealPVPRank>();
			RealPVPRank attackRank, defenderRank;
			// Rank widget 0 shows the local player and widget 1 the opponent. This matches the
			// side swap in PVPRecordDetail_SItem's ranked init.
			if (record.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey) {
				attackRank = realPVPRanks[0];
				defenderRank = realPVPRanks[1];
			}
			else {
				attackRank = realPVPRanks[1];
				defenderRank = realPVPRanks[0];
			}
			attackRank.setRankData(record.attackerBeforeLevel, record.attackerBeforeExp);
			defenderRank.setRankData(record.defenderBeforeLevel, record.defenderBeforeExp);
			// Ranked records hold one battle, so the index is always 0.
			comp.init (record, 0);
		}
		// Each call sets the width to 20 more than the original, so refilling the grid keeps the same width.
		if (!this.m_baseCellWidth.HasValue) {
			this.m_baseCellWidth = this.itemGrid.cellSize.x;
		}
		// The height is fixed at 126 whatever height the grid had before.
		this.itemGrid.cellSize = new Vector2(this.m_baseCellWidth.Value + 20, 126);
	}
	/// <summary>
	/// Tapping the background closes the popup.
	/// </summary>
	public void BlackBackground_OnClick(){
		Hide(true);
	}
}
