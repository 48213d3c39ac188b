/*
 * Drives one campaign chapter page in a Unity UI. setData loads the chapter header and fills two
 * pools of stage block prefabs, a normal grid and an extra grid, binding each block to a stage
 * keyed by its 1-based number; it then previews a stage clear reward, either as a hero model
 * loaded from an asset bundle or as an item. After a fight, campaignWinAnimation starts a chain of
 * steps: showStar, starFly, the bonus bar fill, startCompleteAndUnlock and renewAfterAnimation.
 * The last step shows reward popups and releases the effect objects gathered in deleteList. Every
 * step after the first reads the fight stored in m_fightData. A toggle switches all bound blocks
 * between Normal and Star display.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.IngameData;


public class NewCampaignChapter : MonoBehaviour
{
	#region Editor Link

	public Text txtChapterName;
	public Image imgBackground;
	public Image titleImage;
	public Image titleIcon;

	public NewCampaignChapterBonus bonusArea;

	public GameObject allBlockGrid;
	public GameObject additionalGrid;
	public GameObject additionalLabel;

	public GameObject stageBonusArea;
	public Image attributeImage;
	public GameObject modelArea;
	public Text stageBonusContent;
	public Text difficulty;
	public GameObject check;
	public ItemObject stageBonusItem;

	public GameObject qutaArea;
	public Text qutaQuantity;

	public Transform starDestination;

	public Text showTypeButtonText;
	public Image showTypeButtonImage;
	public Sprite starImage;
	public Sprite normalImage;
	#endregion



	public enum ShowType
	{
		Normal,
		Star
	}

	public string chapterId;
	public CampaignChapterExcelEntity excelEntity;
	/// <summary>
	/// Stages of the current chapter keyed by stage number starting at 1, as returned by
	/// getStagesInOneChapter.
	/// </summary>
	public SortedDictionary<int, CampaignStageExcelEntity> stageBlocks;
	/// <summary>
	/// Blocks bound by setData, normal ones first and then extra ones. Win animation code reaches a
	/// stage's block at index stageId - 1, so it relies on this order.
	/// </summary>
	private List<NewCampaignStageBlock> stageBlockList = new List<NewCampaignStageBlock>();

	/// <summary>
	/// Pooled block instances. These lists only grow: setData adds blocks when a chapter needs more
	/// and hides the ones it does not use.
	/// </summary>
	private List<GameObject> normalObjList = new List<GameObject>();
	private List<GameObject> additionalObjList = new List<GameObject>();

	private Animator characterAnimator;
	/// <summary>
	/// Local scale given to the loaded hero model so it appears at a visible size inside modelArea.
	/// </summary>
	private Vector3 CharacterModelScaleSize = new Vector3(30, 30, 1);
	private NormalFightData m_fightData;

	/// <summary>
	/// Effect objects created by the win animation, held until deleteUseless releases them.
	/// </summary>
	private List<GameObject> deleteList = new List<GameObject>();
	private bool m_isFirstClear;
	private ShowType m_showType;

	#region Init & Refresh

	/// <summary>
	/// Creates one block per stage, placing normal stages in allBlockGrid and extra stages in
	/// additionalGrid. setData calls this only while the normal pool is still empty.
	/// </summary>
	public void initPrefab()
	{
		foreach (var stageData in stageBlocks)
		{
			if (!stageData.Value.isExtra)
			{
				GameObject obj = UI_PrefabLoader.Load(PrefabName.CampaignStageBlock, allBlockGrid, GetType());
				normalObjList.Add(obj);
			}
			else
			{
				GameObject obj = UI_PrefabLoader.Load(PrefabName.CampaignStageBlock, additionalGrid, GetType());
				additionalObjList.Add(obj);
			}
		}
	}

	/// <summary>
	/// Adds num more blocks to a single pool. setData passes the shortfall, so the pool then holds
	/// at least as many blocks as the chapter has stages of that kind.
	/// </summary>
	public void repairPrefab(bool isExtra, int num)
	{
		for (int i = 0; i < num; i++)
		{
			if (!isExtra)
			{
				GameObject obj = UI_PrefabLoader.Load(PrefabName.CampaignStageBlock, allBlockGrid, GetType());
				normalObjList.Add(obj);
			}
			else
			{
				GameObject obj = UI_PrefabLoader.Load(PrefabName.CampaignStageBlock, additionalGrid, GetType());
				additionalObjList.Add(obj);
			}
		}
	}

	/// <summary>
	/// Resets the toggle to Normal first. It rebuilds stageBlockList only when the chapter entity
	/// changes, and reloads the header text and images only in that case.
	/// </summary>
	public void setData(string chapterId)
	{
		m_showType = ShowType.Normal;
		UpdateShowType();

		this.chapterId = chapterId;
		CampaignChapterExcelEntity newEntity = CampaignChapterExcelManager.Instance.GetDataByID(chapterId);

		bool isFirstSet = false;
		if (newEntity != excelEntity)
		{
			stageBlockList.Clear();
			excelEntity = newEntity;
			isFirstSet = true;
		}

		if (excelEntity != null)
		{
			if (isFirstSet)
			{
				txtChapterName.text = excelEntity.getName + " " + excelEntity.getSubName;
				difficulty.text = excelEntity.difficulty;
				imgBackground.sprite = ImageLoader.LoadChapterBackground(excelEntity.bgPic);
				titleImage.sprite = ImageLoader.LoadStagePic(excelEntity.getEpisodeExcelEntity.titleImage);
				titleIcon.sprite = ImageLoader.LoadStagePic(excelEntity.getEpisodeExcelEntity.titleIcon);
			}

			// Stages are counted by kind so the pools can be topped up. Example: 5 normal and 2
			// extra stages with a normal pool of 3 leads to repairPrefab(false, 2).
			stageBlocks = CampaignStageExcelManager.Instance.getStagesInOneChapter(chapterId);
			int normalNum = 0;
			int addNum = 0;
			foreach (var stage in stageBlocks)
			{
				if (!stage.Value.isExtra)
				{
					normalNum++;
				}
				else
				{
					addNum++;
				}
			}

			if (normalObjList.Count == 0)
			{
				initPrefab();
			}

			if (normalObjList.Count < normalNum)
			{
				repairPrefab(false, normalNum - normalObjList.Count);
			}

			if (additionalObjList.Count < addNum)
			{
				repairPrefab(true, addNum - additionalObjList.Count);
			}

			// Normal block i shows stage key i + 1. Any block whose key is missing or is an extra
			// stage is hidden.
			for (int i = 0; i < normalObjList.Count; i++)
			{
				if (stageBlocks.ContainsKey(i + 1) && !stageBlocks[i + 1].isExtra)
				{
					normalObjList[i].GetComponent<NewCampaignStageBlock>().setData(excelEntity, stageBlocks[i + 1]);
					stageBlockList.Add(normalObjList[i].GetComponent<NewCampaignStageBlock>());
					UI_NewCampaignPanel.Instance.addStageBlocks(normalObjList[i], normalObjList[i].GetComponent<NewCampaignStageBlock>().chapter.chapterId, normalObjList[i].GetComponent<NewCampaignStageBlock>().stage.stageId);
					normalObjList[i].SetActive(true);
				}
				else
				{
					normalObjList[i].SetActive(false);
				}
			}

			additionalLabel.SetActive(false);
			// Extra stages are taken to be numbered after the normal ones. With 5 normal stages,
			// extra block 0 maps to key 6 and block 1 to key 7. The label appears only when at
			// least one extra block gets bound.
			for (int i = 0; i < additionalObjList.Count; i++)
			{
				int realIndex = i + 1 + normalNum;
				if (stageBlocks.ContainsKey(realIndex) && stageBlocks[realIndex].isExtra)
				{
					additionalObjList[i].GetComponent<NewCampaignStageBlock>().setData(excelEntity, stageBlocks[realIndex]);
					stageBlockList.Add(additionalObjList[i].GetComponent<NewCampaignStageBlock>());
					UI_NewCampaignPanel.Instance.addStageBlocks(additionalObjList[i], additionalObjList[i].GetComponent<NewCampaignStageBlock>().chapter.chapterId, additionalObjList[i].GetComponent<NewCampaignStageBlock>().stage.stageId);
					additionalLabel.SetActive(true);
					additionalObjList[i].SetActive(true);
				}
				else
				{
					additionalObjList[i].SetActive(false);
				}
			}

			bonusArea.setData(excelEntity);

			// Walks the chapter's bonus stages in order to choose which reward to preview. It
			// stops at the first stage that is unpassed or below 3 stars, and collects the fully
			// cleared stages of this chapter that come before it.
			List<CampaignStageExcelEntity> clearedBonusStageList = new List<CampaignStageExcelEntity>();
			CampaignStageExcelEntity firstStage = null;
			List<CampaignStageExcelEntity> firstPart = CampaignStageExcelManager.Instance.getBonusStageDataByChapter(excelEntity.ID);

			//find first stage
			for (int i = 0; i < firstPart.Count; i++)
			{
				bool isPassed = DataManager.Instance.GetPlayerData.campaignQuotaContainer.checkStagePassed(firstPart[i].ID, DataManager.Instance.GetPlayerData);
				int star = DataManager.Instance.GetPlayerData.starContainer.getData(firstPart[i], DataManager.Instance.GetPlayerData).star;

				if (!isPassed || star < 3)
				{
					firstStage = firstPart[i];
					break;
				}
				else if (isPassed && firstPart[i].chapterId == chapterId && star == 3)
				{
					clearedBonusStageList.Add(firstPart[i]);
				}
			}

			// The next reward to earn belongs to this chapter, so its first clear bonus item is
			// shown and the check mark hidden.
			if (firstStage != null && firstStage.chapterId == chapterId)
			{
				check.SetActive(false);
				// A reward carrying the ItemHero attribute is shown as a 3D hero model with an
				// element icon. The attribute's baseValue is the hero ID.
				if (firstStage.clearBonusItems[0].excelData.itemAttributes.ContainsKey(AttributeType.ItemHero))
				{
					modelArea.SetActive(true);
					stageBonusItem.gameObject.SetActive(false);
					attributeImage.gameObject.SetActive(true);
					int heroId = firstStage.clearBonusItems[0].excelData.itemAttributes[AttributeType.ItemHero].baseValue;
					string heroPrefab = HeroExcelManager.Instance.GetDataByID(heroId).heroPrefab;
					renewHeroModel(heroPrefab);
					Sprite sprite = ImageLoader.LoadHeroAttributeIcon(HeroExcelManager.Instance.GetDataByID(heroId).elementType);
					attributeImage.sprite = sprite;
				}
				else
				{
					stageBonusItem.setItem(firstStage.clearBonusItems[0]);
					attributeImage.gameObject.SetActive(false);
					stageBonusItem.gameObject.SetActive(true);
					modelArea.SetActive(false);
				}

				stageBonusContent.text = firstStage.getBonusText;
			}
			else
			{
				// No remaining reward in this chapter, so the check mark is shown with the last
				// fully cleared reward. If nothing was cleared either, the preview widgets are not
				// changed.
				check.SetActive(true);
				if (clearedBonusStageList.Count > 0)
				{
					if (clearedBonusStageList[clearedBonusStageList.Count - 1].clearBonusItems[0].excelData.itemAttributes.ContainsKey(AttributeType.ItemHero))
					{
						modelArea.SetActive(true);
						stageBonusItem.gameObject.SetActive(false);
						attributeImage.gameObject.SetActive(true);
						int heroId = clearedBonusStageList[clearedBonusStageList.Count - 1].clearBonusItems[0].excelData.itemAttributes[AttributeType.ItemHero].baseValue;
						string heroPrefab = HeroExcelManager.Instance.GetDataByID(heroId).heroPrefab;
						renewHeroModel(heroPrefab);
						Sprite sprite = ImageLoader.LoadHeroAttributeIcon(HeroExcelManager.Instance.GetDataByID(heroId).elementType);
						attributeImage.sprite = sprite;
					}
					else
					{
						stageBonusItem.setItem(clearedBonusStageList[clearedBonusStageList.Count - 1].clearBonusItems[0]);
						attributeImage.gameObject.SetActive(false);
						stageBonusItem.gameObject.SetActive(true);
						modelArea.SetActive(false);
					}

					stageBonusContent.text = clearedBonusStageList[clearedBonusStageList.Count - 1].getBonusText;
				}
			}

			qutaArea.SetActive(false);
			// The quota counter appears only for "specialStage" episodes with a positive maximum.
			// It reads the quota stored for stage 1 of the chapter, for example "2/5".
			if (excelEntity.getEpisodeExcelEntity.location == "specialStage" && excelEntity.maximumQuota > 0)
			{
				qutaArea.SetActive(true);
				CampaignStageExcelEntity firstStage1 = CampaignStageExcelManager.Instance.getStage(excelEntity.episodeId, excelEntity.chapterId, 1);
				qutaQuantity.text = DataManager.Instance.GetPlayerData.campaignQuotaContainer.getData(firstStage1, DataManager.Instance.GetPlayerData).quota + "/" + excelEntity.maximumQuota;
			}
		}
	}

	/// <summary>
	/// Rebinds blocks by position, pairing stageBlockList[i] with stage key i + 1. It stops at
	/// whichever of the two collections is shorter.
	/// </summary>
	public void refreshStageBlockDatas()
	{
		if (stageBlocks != null)
		{
			for (int i = 0; i < stageBlocks.Count; i++)
			{
				if (i < stageBlockList.Count)
				{
					stageBlockList[i].setData(excelEntity, stageBlocks[i + 1]);
				}
			}
		}
	}

	public void refreshChapterChestDatas()
	{
	}
	#endregion

	/// <summary>
	/// Clears the animator so clicks do nothing until the new model arrives, and removes the old
	/// model. It loads only when "&lt;prefab&gt;.unity3d" appears in the patcher's version table;
	/// otherwise modelArea is left empty.
	/// </summary>
	private void renewHeroModel(string heroPrefabName)
	{
		characterAnimator = null;
		if (modelArea.transform.childCount > 0)
		{
			for (int i = 0; i < modelArea.transform.childCount; i++)
			{
				UI_PrefabLoader.DestroyGameObject(modelArea.transform.GetChild(i).gameObject);
			}
		}

		string unityPrefabName = heroPrefabName;
		string requestBundleName = unityPrefabName + ".unity3d";

		if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(requestBundleName))
		{
			SingleBundleVersion tempBundleVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[requestBundleName];
			StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(requestBundleName, tempBundleVersion.version,
			tempBundleVersion.crcCode, true, onLoadABDone));
		}
	}

	/// <summary>
	/// Callback for the bundle load. The bundle name without ".unity3d" is the character folder
	/// used in the prefab path.
	/// </summary>
	public void onLoadABDone(string abName)
	{
		string character = abName.Replace(".unity3d", string.Empty);
		string assetPathPattern = "_Character_";
		GameObject characterPrefab = DorvimexAssetBundleReader.LoadAsset<GameObject>(assetPathPattern,
		"Assets/Media/Ingame/Character/" + character + "/{0}.prefab", abName);
		GameObject bfUnit = Instantiate(characterPrefab);

		if (bfUnit != null)
		{
			// Children are cleared again here because the load is asynchronous, and another model
			// may have been added to modelArea since renewHeroModel ran.
			if (modelArea.transform.childCount > 0)
			{
				foreach (Transform child in modelArea.transform)
				{
					UI_PrefabLoader.DestroyGameObject(child.gameObject);
				}
			}
			bfUnit.transform.SetParent(modelArea.transform);
			bfUnit.transform.localScale = CharacterModelScaleSize;
			bfUnit.transform.localPosition = Vector3.zero;
			BattleUnitAI unitAI = bfUnit.GetComponent<BattleUnitAI>();
			characterAnimator = unitAI.m_animator;
			// Places the model on the UI sorting layer at order 29 so it draws alongside the
			// panel.
			unitAI.setSortingLayer("UI");
			unitAI.setSortingLayerOrder(29);

			//refine some shader.
			Renderer[] renders = bfUnit.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in renders)
			{
				Material[] mats = r.sharedMaterials;
				for (int i = 0; i < mats.Length; i++)
				{
					// Each shared material gets back the shader that Shader.Find returns for the
					// same shader name at runtime.
					mats[i].shader = Shader.Find(mats[i].shader.name);
				}
			}


			SkeletonRenderer render = unitAI.getSkeleton();
			Spine.Skin itemHeroSkin = render.skeleton.data.FindSkin("Normal");
			if (itemHeroSkin != null)
			{
				render.skeleton.SetSkin("Normal");
			}

			// Physics and AI components are removed so the model only displays. The animator
			// reference was taken just above so clicks can still play animations.
			Destroy(bfUnit.GetComponent<Rigidbody2D>());
			Destroy(bfUnit.GetComponent<BoxCollider2D>());
			Destroy(bfUnit.GetComponent<BattleUnitAI>());
		}

		// The bundle is unloaded once the prefab has been instantiated.
		DorvimexAssetBundleReader.UnloadAssetBundle(abName);

		StartCoroutine(delayShow(bfUnit));
	}

	/// <summary>
	/// Holds the model at (1000, 1000) for one fixed update before moving it into place. The null
	/// check covers a model destroyed during the wait.
	/// </summary>
	public IEnumerator delayShow(GameObject charObj)
	{
		charObj.transform.localPosition = new Vector3(1000f, 1000f, 0f);
		yield return new WaitForFixedUpdate();
		if (charObj != null)
		{
			charObj.transform.localPosition = Vector3.zero;
		}
	}

	#region Click Action

	public void HeroModel_OnClick()
	{
		if (characterAnimator != null)
		{
			string[] stateList = new string[3] { "Attack", "Skill", "Victory" };
			int stateIndex = UnityEngine.Random.Range(0, stateList.Length);
			// Random.Range(0, 2) yields 0 or 1, so SkillIndex is either 0 or 0.5.
			float skillIndex = UnityEngine.Random.Range(0, 2) * 0.5f;
			characterAnimator.SetFloat("SkillIndex", skillIndex);
			characterAnimator.SetTrigger(stateList[stateIndex]);
		}
	}
	#endregion

	#region Condition Title

	public void onClickIformation()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.UnlockInfo, true, null, null, null, null, null, null, -1, "Normal");
	}
	#endregion

	public void onClickTest()
	{
		NormalFightData fightData = new NormalFightData();
		fightData.id = "Normal_2_3";
		fightData.star = 3;
		// Plays the win animation for a 3 star result where the stage previously had 1 star, so
		// two new stars animate.
		campaignWinAnimation(fightData, 1);
	}

	#region Win animation

	/// <summary>
	/// Stores the fight for every later step in the chain. Only "campaign" episodes animate stars;
	/// any other location just refreshes the panel.
	/// </summary>
	public void campaignWinAnimation(NormalFightData fightData, int oriStar)
	{
		m_fightData = fightData;
		deleteList.Clear();
		if (fightData.stageData.getChapterExcelEntity.getEpisodeExcelEntity.location == "campaign")
		{
			StartCoroutine(showStar(oriStar));
		}
		else
		{
			UI_NewCampaignPanel.Instance.refreshData();
		}
	}

	/// <summary>
	/// Only the newly earned stars are animated, at slot indices oriStar to star - 1. Example:
	/// oriStar 1 and star 3 animates slots 1 and 2. Each appears 0.1 s after the previous one, then
	/// all of them shine.
	/// </summary>
	public IEnumerator showStar(int oriStar)
	{
		List<GameObject> tempStarList = new List<GameObject>();
		for (int i = 0; i < m_fightData.star; i++)
		{
			if (i >= oriStar)
			{
				GameObject go = UI_PrefabLoader.Load(PrefabName.CampaignStarAnimation, stageBlockList[m_fightData.stageData.stageId - 1].imgSlot[i].gameObject, GetType());
				go.SetActive(false);
				tempStarList.Add(go);
				deleteList.Add(go);
			}
		}

		for (int i = 0; i < tempStarList.Count; i++)
		{
			yield return new WaitForSeconds(0.1f);
			tempStarList[i].SetActive(true);
			tempStarList[i].GetComponent<CampaignStarAnimation_SItem>().animator.SetTrigger("Scale");
		}

		for (int i = 0; i < tempStarList.Count; i++)
		{
			tempStarList[i].GetComponent<CampaignStarAnimation_SItem>().animator.SetTrigger("Shine");
		}

		StartCoroutine(starFly(oriStar));
	}

	/// <summary>
	/// Creates a second set of the same new stars that fly to starDestination. It waits for the
	/// first star's flight time before the bonus area shines.
	/// </summary>
	public IEnumerator starFly(int oriStar)
	{

		yield return new WaitForSeconds(0.3f);

		List<GameObject> flyList = new List<GameObject>();
		for (int i = 0; i < m_fightData.star; i++)
		{
			if (i >= oriStar)
			{
				GameObject go = null;
				go = UI_PrefabLoader.Load(PrefabName.CampaignStarAnimation, stageBlockList[m_fightData.stageData.stageId - 1].imgSlot[i].gameObject, GetType());
				go.SetActive(false);

				flyList.Add(go);
				deleteList.Add(go);
			}
		}

		for (int i = 0; i < flyList.Count; i++)
		{
			flyList[i].SetActive(true);
			flyList[i].GetComponent<CampaignStarAnimation_SItem>().startAnimation(starDestination.position, this);
		}

		yield return new WaitForSeconds(flyList[0].GetComponent<CampaignStarAnimation_SItem>().flyingTime);
		bonusArea.starShine();

		SortedDictionary<int, ChapterBonusExcelEntity> chapterBonusExcel = ChapterBonusExcelManager.Instance.getBonusInOneChapter(excelEntity.ID);

		// Sums the stars the player holds in this chapter. The maximum is
		// MAXIMUM_STAR_OF_CAMPAIGN_STAGE for each replayable stage; for example, 4 replayable
		// stages at 3 stars each give 12.
		int star = 0;
		Dictionary<int, StarDBEntity> starTable = DataManager.Instance.GetPlayerData.starContainer.getChapterTable(excelEntity.episodeId, excelEntity.chapterId, DataManager.Instance.GetPlayerData);
		foreach (var element in starTable)
		{
			star += element.Value.star;
		}

		int totalStar = 0;
		SortedDictionary<int, CampaignStageExcelEntity> stages = CampaignStageExcelManager.Instance.getStagesInOneChapter(excelEntity.ID);
		foreach (var element in stages)
		{
			if (element.Value.campaignReplayAbleType != CampaignReplayAbleType.CannotReplay)
			{
				totalStar += GameDefinitions.Instance.MAXIMUM_STAR_OF_CAMPAIGN_STAGE;
			}
		}

		// The last argument is true only when the stage had no stars before, meaning this is a
		// first clear. The fill animation then calls startCompleteAndUnlock.
		if (oriStar == 0)
		{
			bonusArea.setFillAmountWithAnimation(star, m_fightData.star, totalStar, startCompleteAndUnlock, true);
		}
		else
		{
			bonusArea.setFillAmountWithAnimation(star, m_fightData.star, totalStar, startCompleteAndUnlock, false);
		}
	}
	#endregion

	#region afterAnimation
	/// <summary>
	/// When isShow is set, places a clear effect on the cleared block and an unlock effect on the
	/// next block, unless that block is extra or does not exist. Example: stageId 2 puts the clear
	/// effect at index 1 and the unlock effect at index 2.
	/// </summary>
	public void startCompleteAndUnlock(bool isShow)
	{
		if (isShow)
		{
			GameObject go = UI_PrefabLoader.Load(PrefabName.CampaignStageClear, stageBlockList[m_fightData.stageData.stageId - 1].gameObject, GetType());
			go.transform.position = stageBlockList[m_fightData.stageData.stageId - 1].statusImage.gameObject.transform.position;
			deleteList.Add(go);

			if (m_fightData.stageData.stageId < stageBlockList.Count && !stageBlockList[m_fightData.stageData.stageId].stage.isExtra)
			{
				GameObject unlock = UI_PrefabLoader.Load(PrefabName.CampaignUnlock, stageBlockList[m_fightData.stageData.stageId].gameObject, GetType());
				stageBlockList[m_fightData.stageData.stageId].statusImage.gameObject.SetActive(false);
				unlock.transform.position = stageBlockList[m_fightData.stageData.stageId].statusImage.gameObject.transform.position;
				deleteList.Add(unlock);
			}
		}

		StartCoroutine(renewAfterAnimation(isShow));
	}

	public IEnumerator renewAfterAnimation(bool isFirstClear)
	{
		yield return new WaitForSeconds(0.3f);

		// Kept in a field because checkGainStageCompleteItems may run later as a popup callback.
		m_isFirstClear = isFirstClear;

		CampaignStageExcelEntity stage = m_fightData.stageData;
		List<ItemDBEntity> gainItems = new List<ItemDBEntity>();

		//3 stars bonus
		if (m_fightData.star == 3)
		{
			gainItems.AddRange(stage.clearBonusItems);
		}

		//first time gain stage Bonus
		if (isFirstClear)
		{
			//find first time gain item
			List<GachaItemExcelEntity> gItemList = DataWithIDManager<GachaExcelEntity, string>.Instance.GetDataByID(GameDefinitions.Instance.DIAMOND_GACHA_ONCE_ID).normalGachaPool.getAllItems();
			HeroExcelEntity hero = null;
			foreach (var gItem in gItemList)
			{
				if (gItem.unlockNormalStage == stage.ID)
				{
					if (gItem.itemDBEntity.excelData.itemType == ItemType.FullHero)
					{
						ItemAttribute attr = gItem.itemDBEntity.excelData.itemAttributes[AttributeType.ItemHero];
						int heroId = attr.baseValue;
						hero = HeroExcelManager.Instance.GetDataByID(heroId);
					}
					else if (gItem.itemDBEntity.excelData.itemType == ItemType.HeroSoulGem)
					{
						ItemAttribute attr = gItem.itemDBEntity.excelData.itemAttributes[AttributeType.ItemHeroSoulGem];
						int heroId = attr.baseValue;
						hero = HeroExcelManager.Instance.GetDataByID(heroId);
					}
				}

				if (hero != null)
				{
					break;
				}
			}

			if (hero != null)
			{
				UI_NewHeroJoinPopUp.Instance.Show(hero, true);
			}
		}

		if (gainItems.Count > 0)
		{
			// checkGainStageCompleteItems is passed as a callback, so the stage complete popup
			// comes after this one. Without bonus items it runs right away.
			UI_ConfirmOnlyPopUp.Instance.Show("Campaign_ChapterBonusTitle", gainItems, null, checkGainStageCompleteItems, null, null);
		}
		else
		{
			checkGainStageCompleteItems();
		}

		// These calls run straight after the popups open and do not wait for them to close.
		deleteUseless();
		UI_NewCampaignPanel.Instance.refreshData();
	}

	/// <summary>
	/// Shows the stage's stageCompleteItems, but only after a first clear and only when the list is
	/// non-empty.
	/// </summary>
	private void checkGainStageCompleteItems()
	{
		//first time complete stage - will get extra items
		if (m_isFirstClear)
		{
			CampaignStageExcelEntity stageExl = m_fightData.stageData;
			List<ItemDBEntity> hardCodeCamStoryReward2 = new List<ItemDBEntity>();

			if (stageExl.stageCompleteItems != null && stageExl.stageCompleteItems.Count > 0)
			{
				hardCodeCamStoryReward2.AddRange(stageExl.stageCompleteItems);
			}

			if (hardCodeCamStoryReward2.Count > 0)
			{
				UI_ConfirmOnlyPopUp.Instance.Show("FateRoad_GainItems", hardCodeCamStoryReward2, null, null, null, null);
			}
		}
	}

	/// <summary>
	/// Hands every effect created by the win animation to ListTool.resetList.
	/// </summary>
	public void deleteUseless()
	{
		ListTool.resetList(deleteList);
	}

	#endregion



	public void OnShowConditionButtonClick()
	{
		if (m_showType == ShowType.Normal)
		{
			m_showType = ShowType.Star;
		}
		else
		{
			m_showType = ShowType.Normal;
		}

		UpdateShowType();
	}

	/// <summary>
	/// The label key is built from the enum name, giving "CampaignPanel_ShowType_Normal" or
	/// "CampaignPanel_ShowType_Star". The button shows the sprite of the other mode. The new mode
	/// goes to every block in stageBlockList.
	/// </summary>
	private void UpdateShowType()
	{
		showTypeButtonText.text = PanelContentExcelManager.GetContentText("CampaignPanel_ShowType_" + m_showType);

		if (m_showType == ShowType.Normal)
		{
			showTypeButtonImage.sprite = starImage;
		}
		else
		{
			showTypeButtonImage.sprite = normalImage;
		}

		foreach (NewCampaignStageBlock block in stageBlockList)
		{
			block.UpdateShowType(m_showType);
		}
	}
}
