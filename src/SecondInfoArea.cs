/*
 * Shows one battle unit's status card: portrait, star, HP bar and number, a death mask, a mask for
 * units outside the current gem selection, a row of energy slots, and queued emote stamps. Awake
 * caches the energy grid's first child as the slot template, along with the grid's width and
 * spacing. init draws the static parts once. UpdateWithData, which SecondInfoController calls
 * every frame, refreshes HP and masks, and rebuilds the slots when the unit's required gem count
 * changes. Update shows queued stamps one at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;


// UI.SetActive로 visible이 제어되므로 Update에서 제외하지 않아도 괜찮음.
public class SecondInfoArea : MonoBehaviour 
{
	[SerializeField]
	private Image heroImage;
	[SerializeField]
	private BarControl lifeBar;
	[SerializeField]
	private GameObject dieMask;
	[SerializeField]
	private GameObject notSelectMask;

	[SerializeField]
	private GridLayoutGroup energyGrid;
	[SerializeField]
	private Text hpText;
	[SerializeField]
	private HeroObject heroObject;

	[SerializeField]
	private Text playerNameText;

	/// <summary>
	/// Slot 0 under the grid is the template and is never destroyed. Because oldMaxEnergyCount
	/// starts at 0, the first UpdateWithData on a living unit with a non-zero requirement builds
	/// the slots.
	/// </summary>
	private GameObject energyItemPrefab;
	private float energySlotWidth;
	private float energyGridSpacingX;
	private int nowEnergyCount = 0;
	private int oldMaxEnergyCount = 0;

	private List<GameObject> enerygyItemList = new List<GameObject>();

	[SerializeField]
	protected Image coopStampImage;
	private Queue<string> stampQueue = new Queue<string>();

	[SerializeField] private Image m_Star;

    void Awake(){
		if (null != energyGrid) {
			energyItemPrefab = energyGrid.transform.GetChild (0).gameObject;
			energySlotWidth = energyGrid.GetComponent<RectTransform> ().sizeDelta.x;
			energyGridSpacingX = energyGrid.spacing.x;
		}
    }

	/// <summary>
	/// Both masks are forced off after UpdateWithData, so a dead unit starts without its death mask
	/// until the next UpdateWithData. An empty playerName hides the name label.
	/// </summary>
	public void init(BattleUnitController _hero, string playerName = "")
    {
		UpdateWithData(_hero);
		setPic(_hero);
		SetStar (_hero);

		dieMask.SetActive(false);
		notSelectMask.SetActive(false);

		if (null != playerNameText) {
			playerNameText.gameObject.SetActive (playerName != string.Empty);
			if (playerName != string.Empty) {
				playerNameText.text = playerName;
			}
		}
	}

	public void SetStar(BattleUnitController heroData){
		if (m_Star != null) {
			Debug.Log ("finish");
			m_Star.sprite = ImageLoader.LoadHeroStar(heroData.Unit.Data.heroData.star);
		}
	}

	public void setPic(BattleUnitController heroData){
		if (null != heroImage) {
			Sprite newSprite = ImageLoader.LoadPlayerIcon ("shero" + heroData.Unit.Data.m_id);
			heroImage.sprite = newSprite;
		}
		if (null != heroObject) {
			heroObject.setHero (heroData.Unit.Data.heroData);
		}
	}

	public void UpdateWithData(BattleUnitController _hero){
		// A dead unit returns early, so neither the selection mask nor the energy slots are
		// refreshed for it.
		if (_hero.IsDead) {
			notSelectMask.SetActive (false);
			dieMask.SetActive (true);
			if (null != lifeBar) {
				lifeBar.SetBarValue (0f);
				hpText.text = "0";
			}
			return;
		}
		else
			dieMask.SetActive (false);


		//▼ 내가 선택한 플레이어가 아닌 경우
		if( GemController.Instance != null && GemController.Instance.SelectPath.Count > 0 ) {
			// The mask stays off only when some gem in the current path has a value equal to this
			// unit's index in CharaList.
			notSelectMask.SetActive (
				!GemController.Instance.SelectPath.Exists( g => (int)g.GetGem.Value == 
					BattleContorller.Instance.CharaList.IndexOf(_hero) ) );

		}else {
			notSelectMask.SetActive (false);
		}

		if (null != lifeBar) {
			// For example, HP 300 of MaxHP 1200 gives a bar value of 0.25.
			lifeBar.SetBarValue ((float)_hero.Unit.HP / (float)_hero.Unit.MaxHP);
			hpText.text = _hero.Unit.HP.ToString ();
		}

		if (null != energyGrid) {
			int targetEnergyCount = _hero.Unit.Data.heroData.heroExcelEntity.ultimateRequireGems;
			// Slots are rebuilt only when ultimateRequireGems differs from the last built count.
			// Children after slot 0 are destroyed and target-1 template copies are added, leaving
			// target slots. Destroy takes effect at the end of the frame, so childCount in the
			// loop still counts the old slots.
			if (oldMaxEnergyCount != targetEnergyCount) {
				oldMaxEnergyCount = targetEnergyCount;

				for (int i = 1; i < energyGrid.transform.childCount; i++) {
					// destroy all slot except slot(0)
					GameObject.Destroy (energyGrid.transform.GetChild (i).gameObject);
				}
				energyGrid.cellSize = new Vector2 (GetEnergySlotWidth (targetEnergyCount), energyGrid.cellSize.y);

				if (null != energyItemPrefab) {
					for (int i = 0; i < targetEnergyCount - 1; i++) {
						GameObject newSlot = GameObject.Instantiate (energyItemPrefab);
						newSlot.transform.SetParent (energyGrid.transform);
						newSlot.transform.localScale = Vector3.one;
					}
				}

				// The lit count is clamped to the new maximum. For example, 4 lit with a new
				// maximum of 3 becomes 3.
				nowEnergyCount = Mathf.Min (nowEnergyCount, targetEnergyCount);
				SetEnergyCount (nowEnergyCount);
			}
		}
	}


	/// <summary>
	/// A slot is lit by activating its first child when its index is below count, so count 2 over 5
	/// slots lights slots 0 and 1. Unlike the null-checked paths, this method needs energyGrid to
	/// be set.
	/// </summary>
	public void SetEnergyCount(int count){
		for (int i = 0; i < energyGrid.transform.childCount; i++) {
			energyGrid.transform.GetChild (i).transform.GetChild (0).gameObject.SetActive (i < count);
		}
	}

	/// <summary>
	/// Splits the grid width among the slots after removing the gaps between them. Width 300,
	/// spacing 10 and 5 slots give (300 - 40) / 5 = 52. A count of zero or less gives 0.
	/// </summary>
	private float GetEnergySlotWidth(int slotCount){
		if (slotCount > 0) {
			return (energySlotWidth - energyGridSpacingX * (slotCount - 1f)) / (float)slotCount;
		}
		return 0f;
	}

	public void ShowStamp(string stampName){
		stampQueue.Enqueue (stampName);
	}

	/// <summary>
	/// Update shows the next stamp only while the stamp image's parent is inactive. Nothing in this
	/// class deactivates that parent, so each stamp stays up until something else hides it.
	/// </summary>
	void Update(){
		// 출력할 스탬프가 대기열에 남아있을 경우
		if (stampQueue.Count > 0) {
			// 출력된 스탬프가 없을 경우
			if (!coopStampImage.transform.parent.gameObject.activeSelf) {
				// 대기열에서 쏙 빼서 출력
				string stampName = stampQueue.Dequeue ();
				coopStampImage.sprite = ImageLoader.LoadEmoteStamp (stampName);
				coopStampImage.transform.parent.gameObject.SetActive (true);
			}
		}
	}

}
