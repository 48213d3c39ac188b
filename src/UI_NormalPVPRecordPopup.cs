/*
 * Popup that lists the player's arena battle records. Show clears the old rows, sorts the given
 * list, then adds one row per record in reverse of the sort order. It uses the attack prefab when
 * the player was the attacker and the defence prefab otherwise, and both are filled through the
 * same row component. The back button and a click on the dark background both hide it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_NormalPVPRecordPopup : MultiUIPopUpPanel, IBlackGroundOnClick {
    /// <summary>
    /// Filled the first time Instance is read and cleared in OnDestroy, so a destroyed popup is
    /// looked up again.
    /// </summary>
    private static UI_NormalPVPRecordPopup m_instance;
    public static UI_NormalPVPRecordPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NormalPVPRecordPopup>();
            }
            return m_instance;
        }
    }

	public GridLayoutGroup itemGrid;

	private void OnDestroy()
	{
		m_instance = null;
	}

    public void Show(List<ArenaRecordDBEntity> records)
    {
        MultiUIPanelBase.DestroyAllChildGameObject(itemGrid.gameObject);
        // Sorts the caller's list in place using the records' own comparison; the caller sees the
        // new order afterwards.
        records.Sort();
		Debug.Log("count : " + records.Count);
		// Counts down from the end: with 3 records, i = 0, 1, 2 reads indices 2, 1, 0, so rows
		// appear last sorted first.
		for(int i = 0; i < records.Count; i ++)
		{
		    if (records[records.Count-1 - i].attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
		    {
		            GameObject itemNSAtk = UI_PrefabLoader.Load(PrefabName.NormalPVPRecordAtk_SItem, itemGrid.gameObject, GetType());
		            NormalPVPRecord_SItem sItemAtk = itemNSAtk.GetComponent<NormalPVPRecord_SItem>();
		            sItemAtk.init(records[records.Count-1 - i]);
		    }else{
		            GameObject itemNSDef = UI_PrefabLoader.Load(PrefabName.NormalPVPRecordDef_SItem, itemGrid.gameObject, GetType());
		            NormalPVPRecord_SItem sItemDef = itemNSDef.GetComponent<NormalPVPRecord_SItem>();
		            sItemDef.init(records[records.Count-1 - i]);
		    }
		}
		// The popup is shown only after every row has been created and filled.
		Show(true);
    }

    public override void Initialize()
	{
		base.Initialize();
	}

	protected override void OnShow()
	{
		base.OnShow();
	}

	public void BackBtnOnClick()
	{
		Hide(true);
	}

	#region IBlackGroundOnClick implementation
	
	public void BlackBackground_OnClick()
	{
		Hide(true);
	}
	#endregion
}
