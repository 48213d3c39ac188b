/*
 * A popup that lists summit arena records as one summary row each. Show clears the grid, sorts the
 * given list, creates and fills a row for each record and then opens the panel. The instance is
 * looked up lazily from the main UI manager and forgotten when it is destroyed.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class UI_PVPRecordPopup : MultiUIPopUpPanel, IBlackGroundOnClick {
	private static UI_PVPRecordPopup m_instance;
    public UI_PVPRecordPopup() {
	}
	public static UI_PVPRecordPopup Instance {
		get {
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PVPRecordPopup>();
			}
			return m_instance;
		}
	}

	public GridLayoutGroup itemGrid;
	void OnDestroy() { m_instance = null; }
	public void Show(List<SummitArenaRecordDBEntity> records) {
		MultiUIPanelBase.DestroyAllChildGameObject (this.itemGrid.gameObject);

		// Uses the entity type's default ordering and reorders the caller's list in place.
		records.Sort ();
		foreach(SummitArenaRecordDBEntity record in records) {
			// Rows are created in sorted order, so the grid shows them in that order.
			GameObject prefab = UI_PrefabLoader.Load (typeof(PVPRecord_SItem).ToString (), this.itemGrid.gameObject, this.GetType());
			PVPRecord_SItem comp = prefab.GetComponent<PVPRecord_SItem> ();
			comp.init (record);
		}
		
		Show (true);
	}

	public override void Initialize(){
		if (m_isInitialized == true) { }
		base.Initialize();
	}

	protected override void OnShow(){
		base.OnShow();
	}


	/// <summary>
	/// Tapping the background closes the popup.
	/// </summary>
	public void BlackBackground_OnClick(){
		Hide(true);
	}
}
