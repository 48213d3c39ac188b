/*
 * On each show, replaces its rows with three fresh copies of rankInfoPrefab placed under
 * rankInfoArea; this class puts no data into the rows. The buttons open the PvP chat-start and
 * share popups, and tapping the background hides this popup. Instance is set only between Awake
 * and OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using Dorvimex.Game.Entity;

public class UI_BattleRecordPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {

	private static UI_BattleRecordPopUp m_instance = null;	
	public static UI_BattleRecordPopUp Instance{
		get{
			// There is no fallback lookup, so this is null until Awake has run.
			return m_instance;
		}
	}

	public GameObject rankInfoPrefab;
	public Transform rankInfoArea;


	/// <summary>
	/// Holds the rows created by the last RenewData, so the next call can destroy them.
	/// </summary>
	public List<GameObject> rankInfoList;

	
	void Awake () {
		m_instance = this;
	}
	void OnDestroy () {
		m_instance = null;
	}
	
	public override void Initialize() {
		base.Initialize();
	}

	public override void RenewData() {

		// Removes the rows from the previous show, then adds three new rows.
		foreach(GameObject row in rankInfoList) {
			GameObject.Destroy(row);
		}
		rankInfoList.Clear();
		for(int i = 0; i < 3; i ++) {
			GameObject gameObject = (GameObject)GameObject.Instantiate(rankInfoPrefab);
			// SetParent keeps world scale by default, so local scale is reset to one and z to zero
			// to fit the area.
			gameObject.transform.SetParent(rankInfoArea);
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 0f);
			
			rankInfoList.Add(gameObject);
		}

	}

	protected override void OnShow () {
		base.OnShow();

		RenewData ();
	}
	
	protected override void OnHide () {
		base.OnHide();
	}

	public void BlackBackground_OnClick() {
		Hide (true);
	}

	public void onClickIconButton() {
		UI_PvPStartToChatPopUp.Instance.Show (true);
	}

	public void onClickShareButton() {
		UI_PvPShare_PopUpPanel.Instance.Show (true);
	}

	void Start () {
	}
	
	void Update () {
	}
}
