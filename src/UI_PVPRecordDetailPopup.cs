/*
 * A popup that lists every battle of one summit record as a detail row. Show clears the grid,
 * creates one row per battle and then opens the panel. The instance is looked up lazily from the
 * main UI manager and forgotten when it is destroyed.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class UI_PVPRecordDetailPopup : MultiUIPopUpPanel, IBlackGroundOnClick {
	private static UI_PVPRecordDetailPopup m_instance;
    public UI_PVPRecordDetailPopup() {
	}
	public static UI_PVPRecordDetailPopup Instance {
		get {
			// Looked up on first access and cached. OnDestroy clears the cache, so the next access
			// looks the popup up again.
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PVPRecordDetailPopup>();
			}
			return m_instance;
		}
	}

	public GridLayoutGroup itemGrid;

	void OnDestroy() { m_instance = null; }
	public void Show(SummitArenaRecordDBEntity record) {
		// Clears rows left from a previous record before adding new ones.
		MultiUIPanelBase.DestroyAllChildGameObject (this.itemGrid.gameObject);
		// winLoseList decides the row count, one row per battle, and each row receives its battle
		// index.
		for (int i = 0; i < record.winLoseList.Count; i++) {
			GameObject prefab = UI_PrefabLoader.Load (typeof(PVPRecordDetail_SItem).ToString (), this.itemGrid.gameObject, this.GetType());

			PVPRecordDetail_SItem comp = prefab.GetComponent<PVPRecordDetail_SItem> ();
			comp.init (record, i);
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
