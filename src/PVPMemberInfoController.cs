/*
 * Fills a PVP match-up panel with the local player's and one opponent's level, name, portrait,
 * total hero power, rank badge, real-PVP score and guild. Init runs SetPlayerData, then
 * SetEnemyData, then SetDefaultData. SetDefaultData rewrites most of the same widgets, turns the
 * rank badges back on and starts a coroutine that fills the guild rows one frame later. The
 * isRealPVP flag is set only by the arena Init overload, and it decides whether rank badges come
 * from the real-PVP rank table or the arena rank table. The summit overloads leave enemy power at
 * 0 unless InitForSummit supplies both hero lists, and they hide both rank badges.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;

public class PVPMemberInfoController : MonoBehaviour {
	/// <summary>
	/// Guild icon and name for each side. They are shown or hidden by InitSet, depending on whether
	/// that side has a guild name.
	/// </summary>
	[SerializeField]
	private Image m_AllyGuildImage;
	[SerializeField]
	private Text m_AllyGuildText;
	[SerializeField]
	private Image m_EnemyGuildImage;
	[SerializeField]
	private Text m_EnemyGuildText;

	/// <summary>
	/// These widgets are wired in the Inspector, and any that are left unset are skipped. The
	/// exceptions are allyNameText, allyImage, enemyNameText and enemyImage, which are written
	/// without a null check and so must be assigned.
	/// </summary>
	public Text allyPowerText;
	public Text enemyPowerText;
	public Text allyLvText;
	public Text enemyLvText;
	public Text allyNameText;
	public Text enemyNameText;
	public Image allyImage;
	public Image enemyImage;

	/// <summary>
	/// Each rank number image is written whenever its matching rank icon is set, so the icon and
	/// number must be wired together.
	/// </summary>
	public Image playerRankIcon;
	public Image playerRankNum;
	public Image enemyRankIcon;
	public Image enemyRankNum;

	public Text realPvpAllyLvText;
	public Text realPvpEnemyLvText;
	public Text realPvpAllyNameText;
	public Text realPvpEnemyNameText;
	public Image realPvpAllyImage;
	public Image realPvpEnemyImage;
	public Text realPvpAllyScore;
	public Text realPvpEnemyScore;
	public RealPVPRank RealPVPRankAlly;
	public RealPVPRank RealPVPRankEnemy;

	/// <summary>
	/// Chooses the rank table used for badges. Only the PlayerArenaData Init sets it, so a summit
	/// Init keeps whatever value an earlier call on this component left, which is false on a fresh
	/// component.
	/// </summary>
	private bool isRealPVP;

	// for SetGuild()
	private PlayerArenaData testEnemyDate;

	/// <summary>
	/// SetDefaultData must run last. It overwrites the shared texts and icons, and it is the only
	/// step that reactivates the rank badges and launches the guild coroutine.
	/// </summary>
	public void Init(PlayerArenaData enemyData, bool isRealPVP = false){
		this.isRealPVP = isRealPVP;
		SetPlayerData ();
		SetEnemyData (enemyData);
		SetDefaultData (enemyData);
	}

	/// <summary>
	/// On the summit path SetEnemyData writes 0 for enemy power, and SetDefaultData then hides both
	/// rank badges. Ally power still comes from the player's arena attack team through
	/// SetPlayerData.
	/// </summary>
	public void Init(PlayerSummitArenaData enemyData){
		SetPlayerData ();
		SetEnemyData (enemyData);
		SetDefaultData (enemyData);
	}

	private void SetPlayerData(){
		if (null != allyPowerText) {
			int powerSum = 0;
			HeroTeamDBEntity playerTeam;
			// Ally power comes from the player's ArenaAttack team at index 0. If there is no such
			// team, allyPowerText keeps its previous text.
			DataManager.Instance.GetPlayerData.getHeroTeam (out playerTeam, HeroTeamType.ArenaAttack, 0);
			if (null != playerTeam) {
				List<HeroDBEntity> playerHeroList = playerTeam.getHeroList (DataManager.Instance.GetPlayerData);
				for (int i = 0; i < playerHeroList.Count; i++) {
					// Each hero's power is rounded before it is added. For example, 10.4 and 10.4
					// give 10 + 10 = 20, not 20.8 rounded to 21.
					powerSum += Mathf.RoundToInt (playerHeroList [i].getFightPower (DataManager.Instance.GetPlayerData));
				}
				allyPowerText.text = powerSum.ToString ();
			}
		}
		if (null != allyLvText) {
			allyLvText.text = "Lv." + DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString ();
		}
		if (null != realPvpAllyLvText) {
			realPvpAllyLvText.text = "Lv." + DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString ();
		}
		allyNameText.text = DataManager.Instance.GetPlayerData.playerDBEntity.nickname;
		allyImage.sprite = ImageLoader.LoadPlayerIcon (
			DataManager.Instance.GetPlayerData.playerDBEntity.picName);
		if (null != realPvpAllyNameText) {
			realPvpAllyNameText.text = DataManager.Instance.GetPlayerData.playerDBEntity.nickname;
		}


		if (null != realPvpAllyImage) {
			realPvpAllyImage.sprite = ImageLoader.LoadPlayerIcon (
				DataManager.Instance.GetPlayerData.playerDBEntity.picName);
		}
		// In real PVP, the player's realPVPLevelData.level is the RealPVPRank row id, with rankBg
		// as the back image and rankPic on top. Otherwise arenaLevelData.level selects the
		// ArenaRank row, using picBack and picFront.
		if (null != playerRankIcon) {
			string battleIcon = string.Empty;
			string battleNum = string.Empty;
			if (isRealPVP) {
				battleIcon = RealPVPRankExcelManager.Instance.GetDataByID (DataManager.Instance.GetPlayerData.playerDBEntity.realPVPLevelData.level).rankBg;
				battleNum = RealPVPRankExcelManager.Instance.GetDataByID (DataManager.Instance.GetPlayerData.playerDBEntity.realPVPLevelData.level).rankPic;
			} else {
				battleIcon = ArenaRankExcelManager.Instance.GetDataByID(DataManager.Instance.GetPlayerData.playerDBEntity.arenaLevelData.level).picBack;
				battleNum = ArenaRankExcelManager.Instance.GetDataByID(DataManager.Instance.GetPlayerData.playerDBEntity.arenaLevelData.level).picFront;
			}
			playerRankIcon.sprite = ImageLoader.LoadOtherPic(battleIcon);
			playerRankNum.sprite = ImageLoader.LoadOtherPic(battleNum);
		}
	}

	/// <summary>
	/// Enemy power sums the heroes that are keys of arenaDefendTeam. Each hero's power is evaluated
	/// against the local player's data, the same argument used for the ally side.
	/// </summary>
	private void SetEnemyData(PlayerArenaData enemyData){
		if (null != enemyPowerText) {
			int powerSum = 0;
			foreach (HeroDBEntity hero in enemyData.arenaDefendTeam.Keys) {
				powerSum += Mathf.RoundToInt (hero.getFightPower (DataManager.Instance.GetPlayerData));
			}
			enemyPowerText.text = powerSum.ToString ();
		}
		if (null != enemyLvText) {
			enemyLvText.text = "Lv." + enemyData.levelData.level.ToString ();
		}
		if (null != realPvpEnemyLvText) {
			realPvpEnemyLvText.text = "Lv." + enemyData.levelData.level.ToString ();
		}
		enemyNameText.text = enemyData.nickName;
		enemyImage.sprite = ImageLoader.LoadPlayerIcon (enemyData.picName);
		if (null != realPvpEnemyNameText) {
			realPvpEnemyNameText.text = enemyData.nickName;
		}


		if (null != realPvpEnemyImage) {
			realPvpEnemyImage.sprite = ImageLoader.LoadPlayerIcon (
				enemyData.picName);
		}

		if (null != enemyRankIcon) {
			string battleIcon = string.Empty;
			string battleNum = string.Empty;
			if (isRealPVP) {
				battleIcon = RealPVPRankExcelManager.Instance.GetDataByID (enemyData.realPVPLevelData.level).rankBg;
				battleNum = RealPVPRankExcelManager.Instance.GetDataByID (enemyData.realPVPLevelData.level).rankPic;
			} else {
				battleIcon = ArenaRankExcelManager.Instance.GetDataByID(enemyData.arenaLevelData.level).picBack;
				battleNum = ArenaRankExcelManager.Instance.GetDataByID(enemyData.arenaLevelData.level).picFront;
			}
			enemyRankIcon.sprite = ImageLoader.LoadOtherPic(battleIcon);
			enemyRankNum.sprite = ImageLoader.LoadOtherPic(battleNum);
		}

	}


	/// <summary>
	/// This overload has no enemy team to sum, so enemy power is shown as 0. InitForSummit is the
	/// path that shows a real total. The badge always uses the arena table here, whatever isRealPVP
	/// is.
	/// </summary>
	private void SetEnemyData(PlayerSummitArenaData enemyData){
		if (null != enemyPowerText) {
			int powerSum = 0;
			enemyPowerText.text = powerSum.ToString ();
		}
		if (null != enemyLvText) {
			enemyLvText.text = "Lv." + enemyData.levelData.level.ToString ();
		}
		enemyNameText.text = enemyData.nickName;
		enemyImage.sprite = ImageLoader.LoadPlayerIcon (enemyData.picName);

		if (null != enemyRankIcon) {
			enemyRankIcon.sprite = ImageLoader.LoadOtherPic(ArenaRankExcelManager.Instance.GetDataByID(enemyData.arenaLevelData.level).picBack);
			enemyRankNum.sprite = ImageLoader.LoadOtherPic(ArenaRankExcelManager.Instance.GetDataByID(enemyData.arenaLevelData.level).picFront);
		}
	}

	/// <summary>
	/// Public and self-contained. It repeats the level, name, portrait and badge work of
	/// SetPlayerData and SetEnemyData, so it can refresh the panel alone. It also adds what those
	/// skip: reactivating the badges that the summit overload hides, the real-PVP scores and rank
	/// widgets, and the delayed guild fill.
	/// </summary>
	public void SetDefaultData(PlayerArenaData enemyData){
		if (null != allyLvText) {
			allyLvText.text = "Lv." + DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString ();
		}
		if (null != realPvpAllyLvText) {
			realPvpAllyLvText.text = "Lv." + DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString ();
		}
		allyNameText.text = DataManager.Instance.GetPlayerData.playerDBEntity.nickname;
		allyImage.sprite = ImageLoader.LoadPlayerIcon (DataManager.Instance.GetPlayerData.playerDBEntity.picName);
		if (null != realPvpAllyNameText) {
			realPvpAllyNameText.text = DataManager.Instance.GetPlayerData.playerDBEntity.nickname;
		}


		if (null != realPvpAllyImage) {
			realPvpAllyImage.sprite = ImageLoader.LoadPlayerIcon (DataManager.Instance.GetPlayerData.playerDBEntity.picName);
		}

		if (null != playerRankIcon) {
			playerRankIcon.gameObject.SetActive (true);
			playerRankNum.gameObject.SetActive (true);
			string battleIcon = string.Empty;
			string battleNum = string.Empty;
			if (isRealPVP) {
				battleIcon = RealPVPRankExcelManager.Instance.GetDataByID (DataManager.Instance.GetPlayerData.playerDBEntity.realPVPLevelData.level).rankBg;
				battleNum = RealPVPRankExcelManager.Instance.GetDataByID (DataManager.Instance.GetPlayerData.playerDBEntity.realPVPLevelData.level).rankPic;
			} else {
				battleIcon = ArenaRankExcelManager.Instance.GetDataByID(DataManager.Instance.GetPlayerData.playerDBEntity.arenaLevelData.level).picBack;
				battleNum = ArenaRankExcelManager.Instance.GetDataByID(DataManager.Instance.GetPlayerData.playerDBEntity.arenaLevelData.level).picFront;
			}
			playerRankIcon.sprite = ImageLoader.LoadOtherPic(battleIcon);
			playerRankNum.sprite = ImageLoader.LoadOtherPic(battleNum);
		}

		if (null != enemyLvText) {
			enemyLvText.text = "Lv." + enemyData.levelData.level.ToString ();
		}
		if (null != realPvpEnemyLvText) {
			realPvpEnemyLvText.text = "Lv." + enemyData.levelData.level.ToString ();
		}
		enemyNameText.text = enemyData.nickName;
		enemyImage.sprite = ImageLoader.LoadPlayerIcon (enemyData.picName);
		if (null != realPvpEnemyNameText) {
			realPvpEnemyNameText.text = enemyData.nickName;
		}


		if (null != realPvpEnemyImage) {
			realPvpEnemyImage.sprite = ImageLoader.LoadPlayerIcon (enemyData.picName);
		}

		if (null != enemyRankIcon) {
			enemyRankIcon.gameObject.SetActive (true);
			enemyRankNum.gameObject.SetActive (true);
			string battleIcon = string.Empty;
			string battleNum = string.Empty;
			if (isRealPVP) {
				battleIcon = RealPVPRankExcelManager.Instance.GetDataByID (enemyData.realPVPLevelData.level).rankBg;
				battleNum = RealPVPRankExcelManager.Instance.GetDataByID (enemyData.realPVPLevelData.level).rankPic;
			} else {
				battleIcon = ArenaRankExcelManager.Instance.GetDataByID(enemyData.arenaLevelData.level).picBack;
				battleNum = ArenaRankExcelManager.Instance.GetDataByID(enemyData.arenaLevelData.level).picFront;
			}
			enemyRankIcon.sprite = ImageLoader.LoadOtherPic(battleIcon);
			enemyRankNum.sprite = ImageLoader.LoadOtherPic(battleNum);
		}

		// Scores show realPVPExp as a plain number, while the RealPVPRank widgets receive both
		// realPVPLevel and realPVPExp.
		if (null != realPvpAllyScore) {
			realPvpAllyScore.text = DataManager.Instance.GetPlayerData.playerDBEntity.realPVPExp.ToString();
		}
		if (null != realPvpEnemyScore) {
			realPvpEnemyScore.text = enemyData.realPVPExp.ToString();
		}

		PlayerDBEntity playerDBEntity = DataManager.Instance.GetPlayerData.playerDBEntity;
		if (null != RealPVPRankAlly) {
			RealPVPRankAlly.setRankData (playerDBEntity.realPVPLevel,playerDBEntity.realPVPExp);
		}
		if (null != RealPVPRankEnemy) {
			RealPVPRankEnemy.setRankData (enemyData.realPVPLevel,enemyData.realPVPExp);
		}

		// This must be stored before the coroutine starts, because SetGuild reads it one frame
		// later.
		testEnemyDate = enemyData;

		// Unity runs GuildEnumerator up to its yield immediately and resumes it on the next frame.
		StartCoroutine (GuildEnumerator ());
	}

	/// <summary>
	/// Hides both rank badges. The enemy badge sprites are still loaded from the arena table while
	/// hidden. Real-PVP widgets and guild rows are not touched, and no coroutine is started.
	/// </summary>
	public void SetDefaultData(PlayerSummitArenaData enemyData){
		if (null != allyLvText) {
			allyLvText.text = "Lv." + DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString ();
		}
		allyNameText.text = DataManager.Instance.GetPlayerData.playerDBEntity.nickname;
		allyImage.sprite = ImageLoader.LoadPlayerIcon (DataManager.Instance.GetPlayerData.playerDBEntity.picName);

		if (null != playerRankIcon) {
			playerRankIcon.gameObject.SetActive (false);
			playerRankNum.gameObject.SetActive (false);
		}

		if (null != enemyLvText) {
			enemyLvText.text = "Lv." + enemyData.levelData.level.ToString ();
		}
		enemyNameText.text = enemyData.nickName;
		enemyImage.sprite = ImageLoader.LoadPlayerIcon (enemyData.picName);

		if (null != enemyRankIcon) {
			enemyRankIcon.gameObject.SetActive (false);
			enemyRankNum.gameObject.SetActive (false);

			enemyRankIcon.sprite = ImageLoader.LoadOtherPic(ArenaRankExcelManager.Instance.GetDataByID(enemyData.arenaLevelData.level).picBack);
			enemyRankNum.sprite = ImageLoader.LoadOtherPic(ArenaRankExcelManager.Instance.GetDataByID(enemyData.arenaLevelData.level).picFront);
		}
	}

	/// <summary>
	/// Takes both teams explicitly and sums each side's per-hero rounded power, as SetPlayerData
	/// does, always evaluated with the local player's data. It does not call SetPlayerData or
	/// SetEnemyData, so the real-PVP widgets keep whatever they showed before.
	/// </summary>
	public void InitForSummit(
		List<HeroDBEntity> playerHeroes, 
		List<HeroDBEntity> enemyHeroes, 
		PlayerSummitArenaData enemyData)
	{
		if (null != allyPowerText) {
			int powerSum = 0;
			foreach (HeroDBEntity hero in playerHeroes) {
				powerSum += Mathf.RoundToInt (hero.getFightPower (DataManager.Instance.GetPlayerData));
			}
			allyPowerText.text = powerSum.ToString ();
		}
		if (null != enemyPowerText) {
			int powerSum = 0;
			foreach (HeroDBEntity hero in enemyHeroes) {
				powerSum += Mathf.RoundToInt (hero.getFightPower (DataManager.Instance.GetPlayerData));
			}
			enemyPowerText.text = powerSum.ToString ();
		}
		SetDefaultData (enemyData);
	}

	/// <summary>
	/// The ally guild comes from the player's entity plus guildContainer.guildData. The enemy guild
	/// comes from the stored opponent, which is passed directly to InitSet.
	/// </summary>
	public void SetGuild(){
		ArenaFightData arenaFightData;
		DataPass.GetParameter(SceneLoadingSystem.ARENA_FIGHT_DATA, out arenaFightData);

		InitGuild(DataManager.Instance.GetPlayerData.playerDBEntity, DataManager.Instance.GetPlayerData.guildContainer.guildData,m_AllyGuildImage,m_AllyGuildText);
		InitSet (testEnemyDate, m_EnemyGuildImage, m_EnemyGuildText); 
	}

	/// <summary>
	/// Wraps the player entity in a PlayerPartialData and fills its guild fields, so InitSet can
	/// handle the ally in the same way as the enemy.
	/// </summary>
	public void InitGuild(PlayerDBEntity playerData, GuildDBEntity guildData, Image icon, Text text){
		PlayerPartialData playerPatialData = new PlayerPartialData(playerData);
		playerPatialData.fillData (guildData);
		InitSet (playerPatialData, icon, text);
	}

	/// <summary>
	/// A null or empty guildName hides both widgets. Otherwise the icon is loaded from
	/// guildPicFrontName through the hero-icon loader and shown along with the name. A null icon or
	/// text widget is skipped on its own.
	/// </summary>
	public void InitSet(PlayerPartialData playerPatialData, Image icon, Text text){
		if (playerPatialData.guildName != null && playerPatialData.guildName != string.Empty) {
			if (icon != null) {
				icon.sprite = ImageLoader.LoadHeroIcon (playerPatialData.guildPicFrontName);
				icon.gameObject.SetActive (true);
			}
			if (text != null) {
				text.text = playerPatialData.guildName;
				text.gameObject.SetActive (true);
			}
		} else {
			if (icon != null) {
				icon.gameObject.SetActive (false);
			}
			if (text != null) {
				text.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Unity treats the yielded bool as an ordinary value and waits one frame whatever it is, so
	/// SetGuild runs on the frame after SetDefaultData.
	/// </summary>
	IEnumerator<bool> GuildEnumerator(){
		yield return m_AllyGuildImage != null;
		SetGuild ();
	}
}
