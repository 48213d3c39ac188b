/*
 * Binds a list of battle units, by index, to a fixed list of status cards and keeps them in sync
 * each frame. init copies the units and fills each card that has a unit, adding a name when one is
 * given. Update refreshes every matched card and hides cards past the end of the list. A card
 * whose unit is null is hidden only when hideIfNull was passed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

public class SecondInfoController : MonoBehaviour
{
	/// <summary>
	/// This is a copy, so adding to or removing from the caller's list later does not change which
	/// cards Update drives.
	/// </summary>
	private List<BattleUnitController> targetUnits = new List<BattleUnitController> ();

	// target unit에 따라 hide시키고 싶다면 입력
	private bool hideIfNull = false;

	[SerializeField]
	public List<SecondInfoArea> m_infoAreas = new List<SecondInfoArea> ();

	/** 유닛 리스트의 각 번째 인덱스를 각각의 SecondInfoArea에 배치시킨다.
	 * */
	public void init(List<BattleUnitController> inputUnits,
					 List<string> playerNameList = null,
					 bool hideIfNull = false){
		this.hideIfNull = hideIfNull;
		this.targetUnits.Clear ();
		foreach (BattleUnitController unit in inputUnits) {
			targetUnits.Add (unit);
		}

		// Cards beyond the number of units are left as they are here, and Update hides them on the
		// next frame.
		for (int i = 0; i < m_infoAreas.Count; i++) {
			if (i < inputUnits.Count) {
				BattleUnitController hero = inputUnits [i];
				if (playerNameList != null && i < playerNameList.Count) {
					m_infoAreas [i].init (hero, playerNameList [i]);
				} else {
					m_infoAreas [i].init (hero, string.Empty);
				}
			}
		}
	}

	/// <summary>
	/// No range check is made, so index must be below m_infoAreas.Count.
	/// </summary>
	public void SetEnergyCountByIndex(int index, int count){
		m_infoAreas [index].SetEnergyCount (count);
	}

	public void SetAllEnergyCount(int count){
		for (int i = 0; i < m_infoAreas.Count; i++)
			m_infoAreas [i].SetEnergyCount (count);
	}

	void Update(){
		for (int i = 0; i < m_infoAreas.Count; i++) {
			if (i < targetUnits.Count) {
				BattleUnitController hero = targetUnits [i];
				if (hero == null) {
					if (m_infoAreas [i].gameObject.activeSelf && hideIfNull)
						m_infoAreas [i].gameObject.SetActive (false);
						
				} else {
					// A card hidden earlier, for a null unit or for a shorter list, is shown again
					// once its slot holds a unit.
					if (!m_infoAreas [i].gameObject.activeSelf) {
						m_infoAreas [i].gameObject.SetActive (true);
					}
					m_infoAreas [i].UpdateWithData (hero);
				}
			} else {
				if (m_infoAreas [i].gameObject.activeSelf)
					m_infoAreas [i].gameObject.SetActive (false);
			}
		}
	}
}
