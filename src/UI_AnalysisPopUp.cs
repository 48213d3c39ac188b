/*
 * Shows a post-battle damage breakdown. For each ally and enemy hero it sets a portrait, frame,
 * star icon and damage number, then animates a bar whose final width is that hero's share of its
 * team's total damage. A setData overload stores the fight data and game mode. OnShow then calls
 * RenewData, which picks the hero lists by mode, resets every bar to zero width, sums each team's
 * damage and switches to ProgressAnimate. Update then grows each bar by 100 units per second until
 * it reaches its share.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using System.Linq;

using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;

using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;

public class UI_AnalysisPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {
	/// <summary>
	/// Only ProgressAnimate changes behaviour, because Update grows the bars only in that state.
	/// </summary>
	public enum state
	{
		None,

		DataRenewing,
		ProgressAnimate
	}
	
	public GameObject 		enemyStatic;
	
	public GameObject[]		heroGroup;
	public GameObject[]		enemyGroup;
	public Image[]			portraitAlly;
	public Image[]			AllyFrame;
	public Image[]			portraitEnemy;
	public Image[]			EnemyFrame;
	public Text[]			damageAlly;
	public Text[]			damageEnemy;
	public GameObject[]		progressAlly;
	public GameObject[]		progressEnemy;
	public GameObject		progressBackground;
	public Image[]			starsAlly;
	public Image[]			starsEnemy;

	/// <summary>
	/// Set by Awake and cleared by OnDestroy; if it is read before Awake, it is fetched through the
	/// main UI manager.
	/// </summary>
	private static UI_AnalysisPopUp m_instance = null;	
	public static UI_AnalysisPopUp Instance{
		get{
			if(m_instance == null)
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_AnalysisPopUp>();
			return m_instance;
		}
	}
	
	private PlayerData		pd;
	/// <summary>
	/// Sum of the displayed allies' damage, rebuilt by RenewData; Update divides each hero's damage
	/// by it to get that hero's share.
	/// </summary>
	private float AllyTotalDamage;
	private state currentState = state.None;
	private float EnemyTotalDamage;

	/// <summary>
	/// Ally heroes paired with their fight results for the current mode. RenewData fills it and
	/// Update reads it.
	/// </summary>
	private List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>>	dataList;

	private BattleContorller.GameMode					   m_ingameMode;
	private NormalFightData								   m_normalFightData;
	private CoopFightData								   m_coopFightData;
	private FarQuestFightData							   m_farQuestFightData;
	private ArenaFightData								   m_arenaFightData;

	private SummitPVPFightData 							   m_summitFightData;
	private SummitArenaRecordDBEntity					   m_summitRecord;

	/// <summary>
	/// Selects which battle of a summit match is shown: battle n uses entries 3n to 3n+2 of each
	/// hero list, so battle 1 uses entries 3, 4 and 5.
	/// </summary>
	private int											   m_battleIndex;
	/// <summary>
	/// Enemy heroes for summit and real PVP, built in RenewData. Update enumerates the same
	/// unmodified dictionary, so its num matches the enemy row filled there.
	/// </summary>
	private Dictionary<HeroDBEntity, SingleHeroFightData>  summitEnemyDataDic;
	/// <summary>
	/// True when showing a just-finished summit fight from m_summitFightData; false when showing a
	/// stored m_summitRecord.
	/// </summary>
	private bool										   m_isResult;

	void Awake () {
		m_instance = this;
	}
	
	void OnDestroy () {
		m_instance = null;
	}
	
	public override void Initialize() {
		base.Initialize();
	}

	public void setData(NormalFightData data, BattleContorller.GameMode mode) {
		m_normalFightData = data;
		m_ingameMode = mode;
	}

	/// <summary>
	/// The coop data is stored in both fields, so code that reads m_normalFightData also sees it.
	/// </summary>
	public void setData(CoopFightData data, BattleContorller.GameMode mode) {
		m_normalFightData = data;
		m_coopFightData = data;
		m_ingameMode = mode;
	}

	public void setData(FarQuestFightData data, BattleContorller.GameMode mode) {
		m_ingameMode = mode;
		m_farQuestFightData = data;
	}

	public void setData(ArenaFightData data, BattleContorller.GameMode mode) {
		m_ingameMode = mode;
		m_arenaFightData = data;
	}

	/// <summary>
	/// The record and live-fight overloads each leave the other summit field untouched; m_isResult
	/// tells RenewData which of the two to read.
	/// </summary>
	public void setData(SummitArenaRecordDBEntity data, BattleContorller.GameMode mode, int battleIndex, bool result) {
		m_ingameMode = mode;
		m_summitRecord = data;
		m_battleIndex = battleIndex;
		m_isResult = result;
	}

	public void setData(SummitPVPFightData data, BattleContorller.GameMode mode, int battleIndex, bool result) {
		m_ingameMode = mode;
		m_summitFightData = data;
		m_battleIndex = battleIndex;
		m_isResult = result;
	}
	
	public override void RenewData() {
		// Totals restart at zero on every show, so shares from an earlier show don't carry over.
		AllyTotalDamage = 0;
		EnemyTotalDamage = 0;
		// Counts enemy rows and indexes the enemy arrays in whichever enemy branch below runs.
		int num = 0;
		
		if (m_ingameMode == BattleContorller.GameMode.NormalFight || m_ingameMode == BattleContorller.GameMode.GuildDungeon) {
			dataList = m_normalFightData.playerHeroTeam.getHeroAndDataList(DataManager.Instance.GetPlayerData);
		} else if(m_ingameMode == BattleContorller.GameMode.FarQuest) {
			dataList = m_farQuestFightData.playerHeroTeam.getHeroAndDataList(DataManager.Instance.GetPlayerData);
		} else if(m_ingameMode == BattleContorller.GameMode.PVP) {
			dataList = m_arenaFightData.playerHeroTeam.getHeroAndDataList(DataManager.Instance.GetPlayerData);
		} else if(m_ingameMode == BattleContorller.GameMode.RealPVP 
		       || (m_ingameMode == BattleContorller.GameMode.SummitPVP && !m_isResult)) {
			// RealPVP and a stored summit record build hero entities from the record's partial
			// data (id, exp, rank, star), pairing each with its fight result.
			dataList= new List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>>();
			List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>> allData = new List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>>();
			
			// If the player was the attacker, their heroes are in playerHeroes; otherwise they are
			// listed under enemyHeroes.
			if(m_summitRecord.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey) {
				foreach(KeyValuePair<PartialHeroData, SingleHeroFightData> kpr in m_summitRecord.playerHeroes) {
					DorvimexTuple<HeroDBEntity, SingleHeroFightData> tempData = new DorvimexTuple<HeroDBEntity, SingleHeroFightData>();

					HeroDBEntity tempHeroEntity = new HeroDBEntity();
					tempHeroEntity.heroId = kpr.Key.heroId;
					tempHeroEntity.exp = kpr.Key.exp;
					tempHeroEntity.rank = kpr.Key.rank;
					tempHeroEntity.star = kpr.Key.star;
					
					tempData.item1 = tempHeroEntity;
					tempData.item2 = kpr.Value;
					
					allData.Add(tempData);
				}
				
				
				// Copies only the current battle's three heroes, so allData needs at least 3 ×
				// (m_battleIndex + 1) entries or the indexer throws.
				for(int i = 0 + m_battleIndex*3; i < 3+m_battleIndex*3; i++) {
					dataList.Add(allData[i]);
				}
			}
			else {
				foreach(KeyValuePair<PartialHeroData, SingleHeroFightData> kpr in m_summitRecord.enemyHeroes) {
					DorvimexTuple<HeroDBEntity, SingleHeroFightData> tempData = new DorvimexTuple<HeroDBEntity, SingleHeroFightData>();
					
					HeroDBEntity tempHeroEntity = new HeroDBEntity();
					tempHeroEntity.heroId = kpr.Key.heroId;
					tempHeroEntity.exp = kpr.Key.exp;
					tempHeroEntity.rank = kpr.Key.rank;
					tempHeroEntity.star = kpr.Key.star;
					
					tempData.item1 = tempHeroEntity;
					tempData.item2 = kpr.Value;
					
					allData.Add(tempData);
				}
				
				for(int i = 0 + m_battleIndex*3; i < 3+m_battleIndex*3; i++) {
					dataList.Add(allData[i]);
				}
			}
		} else if (m_ingameMode == BattleContorller.GameMode.SummitPVP && m_isResult)
		{
			dataList= new List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>>();
			// A finished summit fight takes the player's team from the live fight data and keeps
			// the same block of three.
			List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>> allData = m_summitFightData.playerHeroTeam.getHeroAndDataList(DataManager.Instance.GetPlayerData);
			
			for(int i = 0 + m_battleIndex*3; i < 3+m_battleIndex*3; i++) {
				dataList.Add(allData[i]);
			}
		}
				
		for (int i = 0; i < dataList.Count; i++) {
			
			// Heroes beyond the number of portrait slots are neither shown nor added to
			// AllyTotalDamage.
			if (i < portraitAlly.Length) {
				Sprite heroIcon = null;
				Sprite heroFrame = null;
				string framePic;

				// RealPVP uses the frame of rank data id 1 for every hero instead of each hero's
				// own rank frame.
				if(m_ingameMode == BattleContorller.GameMode.RealPVP)
					framePic = DataWithIDManager<HeroRankDataExcelEntity, int>.Instance.GetDataByID(1).framePic;
				else
					framePic = dataList[i].item1.rankDataEntity.framePic;

				ImageLoader.LoadHeroIconAndFrame(dataList[i].item1.rankEntity.heroIcon, framePic, out heroIcon, out heroFrame);
                portraitAlly[i].sprite = heroIcon;
                AllyFrame[i].sprite = heroFrame;
				damageAlly[i].text = dataList[i].item2.damageAmount.ToString();

				// Sets width to zero and keeps height, so Update animates each bar up from empty.
				progressAlly[i].GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, progressAlly [i].GetComponent<RectTransform> ().sizeDelta.y);
				AllyTotalDamage += dataList [i].item2.damageAmount;
				starsAlly[i].sprite = ImageLoader.LoadHeroStar(dataList[i].item1.star, false);
			}
		}
		
		if (m_ingameMode == BattleContorller.GameMode.PVP) {
			// Arena enemies come from the defending team stored in the arena data.
			Dictionary<HeroDBEntity, SingleHeroFightData> enemyHeroDataList = m_arenaFightData.enemyData.arenaDefendTeam;
			
			foreach (KeyValuePair<HeroDBEntity, SingleHeroFightData> kpr in enemyHeroDataList) {
				Sprite heroIcon = null;
				Sprite heroFrame = null;
				ImageLoader.LoadHeroIconAndFrame(kpr.Key.rankEntity.heroIcon, kpr.Key.rankDataEntity.framePic, out heroIcon, out heroFrame);
                portraitEnemy[num].sprite = heroIcon;
                EnemyFrame[num].sprite = heroFrame;
				
				damageEnemy [num].text = kpr.Value.damageAmount.ToString();
				
				progressEnemy [num].GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, progressEnemy [num].GetComponent<RectTransform> ().sizeDelta.y);
				EnemyTotalDamage += kpr.Value.damageAmount;
				num++;
			}
		} else {
			// Hidden here for every non-arena mode; the block below sets visibility again for all
			// modes.
			enemyStatic.SetActive(false);
		}

		if (m_ingameMode == BattleContorller.GameMode.SummitPVP || m_ingameMode == BattleContorller.GameMode.RealPVP) {
			// 상대방 데이터 표시해주기.
			
			if(!m_isResult)
			{
				// The enemies are whichever side the player wasn't on, using the same block of
				// three as the allies.
				if(m_summitRecord.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey) {
					summitEnemyDataDic = new Dictionary<HeroDBEntity, SingleHeroFightData>();
					
					Dictionary<PartialHeroData, SingleHeroFightData> enemyHeroData = m_summitRecord.enemyHeroes;
					List<PartialHeroData> partialHeroData = enemyHeroData.Keys.ToList();
					
					for(int i = 0 + m_battleIndex*3; i < 3+m_battleIndex*3; i++) {
						HeroDBEntity tempHeroEntity = new HeroDBEntity();
						tempHeroEntity.heroId = partialHeroData[i].heroId;
						tempHeroEntity.exp = partialHeroData[i].exp;
						tempHeroEntity.rank = partialHeroData[i].rank;
						tempHeroEntity.star = partialHeroData[i].star;
						
						summitEnemyDataDic.Add(tempHeroEntity, enemyHeroData[partialHeroData[i]]);
					}
				}
				else {
					summitEnemyDataDic = new Dictionary<HeroDBEntity, SingleHeroFightData>();
					
					Dictionary<PartialHeroData, SingleHeroFightData> enemyHeroData = m_summitRecord.playerHeroes;
					List<PartialHeroData> partialHeroData = enemyHeroData.Keys.ToList();
					
					for(int i = 0 + m_battleIndex*3; i < 3+m_battleIndex*3; i++) {
						HeroDBEntity tempHeroEntity = new HeroDBEntity();
						tempHeroEntity.heroId = partialHeroData[i].heroId;
						tempHeroEntity.exp = partialHeroData[i].exp;
						tempHeroEntity.rank = partialHeroData[i].rank;
						tempHeroEntity.star = partialHeroData[i].star;
						
						summitEnemyDataDic.Add(tempHeroEntity, enemyHeroData[partialHeroData[i]]);
					}
				}
			}
			else {
				// For a finished summit fight, enemy heroes come from heroTeam, and their results
				// are looked up in teamData by heroId.
				summitEnemyDataDic = new Dictionary<HeroDBEntity, SingleHeroFightData>();
				
				for(int i = 0 + m_battleIndex*3; i < 3+m_battleIndex*3; i++) {
					summitEnemyDataDic.Add(m_summitFightData.enemyData.heroTeam[i], m_summitFightData.enemyData.teamData[m_summitFightData.enemyData.heroTeam[i].heroId]);
				}
			}
			
			foreach (KeyValuePair<HeroDBEntity, SingleHeroFightData> kpr in summitEnemyDataDic) {
				Sprite heroIcon = null;
				Sprite heroFrame = null;

				string framePic;
				
				if(m_ingameMode == BattleContorller.GameMode.RealPVP)
					framePic = DataWithIDManager<HeroRankDataExcelEntity, int>.Instance.GetDataByID(1).framePic;
				else
					framePic = kpr.Key.rankDataEntity.framePic;
				
				ImageLoader.LoadHeroIconAndFrame(kpr.Key.rankEntity.heroIcon, framePic, out heroIcon, out heroFrame);
                portraitEnemy[num].sprite = heroIcon;
                EnemyFrame[num].sprite = heroFrame;
				
				damageEnemy [num].text = kpr.Value.damageAmount.ToString();
				
				progressEnemy[num].GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, progressEnemy [num].GetComponent<RectTransform> ().sizeDelta.y);
				EnemyTotalDamage += kpr.Value.damageAmount;
				starsEnemy[num].sprite = ImageLoader.LoadHeroStar(kpr.Key.star, false);
				num++;
			}
			// The enemy panel ends up shown for arena, summit and real PVP and hidden for every
			// other mode.
			enemyStatic.SetActive(true);
		}
		else if (m_ingameMode == BattleContorller.GameMode.PVP) {
			enemyStatic.SetActive(true);
		}
		else {
			enemyStatic.SetActive(false);
		}

		switchState (state.ProgressAnimate);

		
	}
	
	/// <summary>
	/// Only records the new state; Update animates the bars while it is ProgressAnimate.
	/// </summary>
	public void switchState(state nextState) {
		if (currentState == state.DataRenewing) {
		}
		
		currentState = nextState;
		
		if (currentState == state.ProgressAnimate) {

		}
	}
	
	public void Show() {
		Show(true);
	}
	
	/// <summary>
	/// Player data is cached and the popup rebuilt on each show, so setData must be called before
	/// showing.
	/// </summary>
	protected override void OnShow () {
		base.OnShow();
		pd = DataManager.Instance.GetPlayerData;
		RenewData();
	}
	
	protected override void OnHide () {
		base.OnHide();
	}
	
	/// <summary>
	/// Tapping the dim background hides the popup.
	/// </summary>
	public void BlackBackground_OnClick() {
		Hide(true);
	}
	
	void Start () {
	}
	
	void Update () {
		if (currentState == state.ProgressAnimate) {
			for (int i = 0; i < dataList.Count; i++) {
				if (i < progressAlly.Length) {
					// The target width is the hero's share of team damage times the background's
					// scaled width, divided by the bar's own scale. For example, 300 of 1200
					// damage on a 400-wide background at scale 1 gives 100. If the whole team
					// dealt 0 damage, the share is 0/0 = NaN, the comparison below is false and
					// the bars stay empty.
					float timeFix = (dataList[i].item2.damageAmount / AllyTotalDamage) * progressBackground.GetComponent<RectTransform> ().sizeDelta.x * progressBackground.transform.localScale.x / progressAlly[i].transform.localScale.x;

					// Bars grow 100 units per second. The check comes before each step, so a bar
					// can finish up to one frame's growth past its target.
					if(progressAlly[i].GetComponent<RectTransform> ().sizeDelta.x < timeFix) {
						float timeBase = progressAlly[i].GetComponent<RectTransform> ().sizeDelta.x;
						progressAlly[i].GetComponent<RectTransform> ().sizeDelta = new Vector2((timeBase + (Time.deltaTime * 100)), progressAlly[i].GetComponent<RectTransform> ().sizeDelta.y);
					}
				}
			}
			if (m_ingameMode == BattleContorller.GameMode.PVP) {
				int num = 0;
				Dictionary<HeroDBEntity, SingleHeroFightData> enemyHeroData = m_arenaFightData.enemyData.arenaDefendTeam;
				
				foreach (KeyValuePair<HeroDBEntity, SingleHeroFightData> kpr in enemyHeroData) {

					// Uses the same share calculation against the enemy total. The dictionary is
					// enumerated in the same order as in RenewData, so num matches the row filled
					// there.
					float timeFix = (kpr.Value.damageAmount / EnemyTotalDamage) * progressBackground.GetComponent<RectTransform> ().sizeDelta.x * progressBackground.transform.localScale.x / progressEnemy[num].transform.localScale.x;

					if(progressEnemy[num].GetComponent<RectTransform> ().sizeDelta.x < timeFix) {
						float timeBase = progressEnemy[num].GetComponent<RectTransform> ().sizeDelta.x;
						progressEnemy[num].GetComponent<RectTransform> ().sizeDelta = new Vector2((timeBase + (Time.deltaTime * 100)), progressEnemy[num].GetComponent<RectTransform> ().sizeDelta.y);
					}

					num++;
				}
			}
			
			// Summit and real PVP bars use the dictionary that RenewData built, so RenewData must
			// have run for these modes.
			if (m_ingameMode == BattleContorller.GameMode.SummitPVP || m_ingameMode == BattleContorller.GameMode.RealPVP) {
				int num = 0;
				
				foreach (KeyValuePair<HeroDBEntity, SingleHeroFightData> kpr in summitEnemyDataDic) {
					
					float timeFix = (kpr.Value.damageAmount / EnemyTotalDamage) * progressBackground.GetComponent<RectTransform> ().sizeDelta.x * progressBackground.transform.localScale.x / progressEnemy[num].transform.localScale.x;
					
					if(progressEnemy[num].GetComponent<RectTransform> ().sizeDelta.x < timeFix) {
						float timeBase = progressEnemy[num].GetComponent<RectTransform> ().sizeDelta.x;
						progressEnemy[num].GetComponent<RectTransform> ().sizeDelta = new Vector2((timeBase + (Time.deltaTime * 100)), progressEnemy[num].GetComponent<RectTransform> ().sizeDelta.y);
					}
					
					num++;
				}
			}
		}
	}
}
