/*
 * A singleton panel for a hero's awaken screen: tier tabs, icons, name, fight power, an animated
 * model preview and one HeroTierObject card for the selected tier. The hero arrives as parameter 0
 * of the widget config; OnLoadConfig stores it and calls RenewData, which rebuilds everything.
 * Clicking a tab calls changePanel, which updates nowTier and rebuilds. The model comes from an
 * asset bundle loaded asynchronously. onLoadABDone instantiates it, removes its battle components
 * and dims every skin except the selected tier's.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ui hero awaken panel.
/// </summary>
public class UI_HeroAwakenPanel : MultiUIPanelBase
{

	public GameObject heroModel;
	public Image AttributeTypeIcon;
	public Image Star;
	public Image RankFrame;
	public Text power;
	public Image elementImage;
	public Text name;
	public GameObject TierTabButtonGird;
	public HeroTierObject HeroTierInfo;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. When it is null, Instance asks the main UI manager
	/// for the panel.
	/// </summary>
	private static UI_HeroAwakenPanel m_instance;
	private Vector3 CharacterModelScaleSize = new Vector3(36, 36, 1);
	private Animator characterAnimator;
	private HeroDBEntity hero;
	/// <summary>
	/// The selected tab, counted from 1. Show resets it and changePanel changes it.
	/// </summary>
	private int nowTier = 1;
	/// <summary>
	/// RenewData sets this to the hero's awakenTier. HeroTierObject toggles it before calling
	/// renewHeroModel.
	/// </summary>
	public int showTier;
	private List<TierTabButton> tierTabButtonList = new List<TierTabButton>();

	public static UI_HeroAwakenPanel Instance
	{
		get
		{		
			if (m_instance == null)
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroAwakenPanel>();

			return m_instance;
		}
	}

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
	}


	/// <summary>
	/// Stores the hero as the first config parameter, which OnLoadConfig reads back at index 0.
	/// </summary>
	public UIWidgetConfig CreateConfig(HeroDBEntity hero)
	{
		UIWidgetConfig config = this.CreateConfig();
		config.paramList.Add(hero);
		return config;
	}


	protected override void OnLoadConfig(UIWidgetConfig config)
	{
		base.OnLoadConfig(config);
		hero = config.GetParamter<HeroDBEntity>(0);
		this.RenewData();
	}

	public override void Show(bool playAnimation=false)
	{
		nowTier = 1;
		base.Show(playAnimation);
	}

	protected override void OnShow()
	{
		base.OnShow();
	}

	public override void RenewData()
	{
		base.RenewData();
		

		//職業圖片

		initTierTabButtons();
		// The type icon is replaced only when the loader returns a sprite.
		Sprite elementSprite = ImageLoader.LoadHeroAttributeIcon(hero.heroExcelEntity.heroType);
		if (elementSprite != null)
		{
			AttributeTypeIcon.sprite = elementSprite;
		}

		//星星圖片
		Star.sprite = ImageLoader.LoadHeroStar(hero.star,true);


		//卡框圖，im 是英雄圖
		Sprite im;
		Sprite fr;
		String heroFramePic = hero.rankDataEntity.framePic;
		// Only the frame is used here. An empty icon name is passed and im is ignored.
		ImageLoader.LoadHeroIconAndFrame(string.Empty, heroFramePic, out im, out fr);
		if (fr != null)
		{
			RankFrame.sprite = fr;
		}
		elementImage.sprite = ImageLoader.LoadHeroAttributeIcon(hero.heroExcelEntity.elementType);


		//英雄名稱
		name.text = hero.heroExcelEntity.getName;

		showTier = hero.awakenTier;

		//英雄模型
		renewHeroModel();
		
		// The card is filled for the selected tab, and the fight power is refreshed after it.
		HeroTierInfo.setData(hero, nowTier);
		refreshFightPower();
	}
	/// <summary>
	/// Destroys the old tabs and makes one for each awaken entry of this hero, skipping key 0. Each
	/// tab calls back into changePanel with its tier key.
	/// </summary>
	private void initTierTabButtons()
	{
		DestroyAllChildGameObject(TierTabButtonGird);
		tierTabButtonList = new List<TierTabButton>();
		foreach (KeyValuePair<int, HeroAwakenExcelEntity> heroAwakenEntitys in HeroAwakenExcelManager.Instance.heroAwakenTable[hero.heroId])
		{
			if (heroAwakenEntitys.Key==0)
			{
				continue;
			}

			GameObject tabButton = UI_PrefabLoader.Load("TierTabButton", TierTabButtonGird, GetType());
			TierTabButton tabButtonScript = tabButton.GetComponent<TierTabButton>();
			tabButtonScript.init(heroAwakenEntitys.Key, heroAwakenEntitys.Value.getName, changePanel);
			tierTabButtonList.Add(tabButtonScript);
		}
		setTierTabButtons();
	}
	private void setTierTabButtons()
	{
		foreach (TierTabButton tierTabButton in tierTabButtonList)
		{
			if (tierTabButton.tierIndex==nowTier)
			{
				tierTabButton.setActive(true);
			}
			else
			{
				tierTabButton.setActive(false);
			}
		}
	}
	public void refreshFightPower()
	{
		// The fight power is rounded to an integer for display, so 1234.6 shows as 1235.
		power.text = Mathf.RoundToInt(hero.getFightPower(DataManager.Instance.GetPlayerData)).ToString();
	}

	public void refreshHero(HeroDBEntity hero)
	{
		this.hero = hero;
		RenewData();
	}


	/// <summary>
	/// Clears the preview and starts an asynchronous load. The bundle name is heroPrefab plus
	/// ".unity3d". If that name is missing from the patcher's version table, nothing loads and the
	/// preview stays empty.
	/// </summary>
	public void renewHeroModel()
	{
		characterAnimator = null;
		if (heroModel.transform.childCount > 0)
		{
			for (int a = 0; a < heroModel.transform.childCount; a++)
			{
				UI_PrefabLoader.DestroyGameObject(heroModel.transform.GetChild(a).gameObject);
			}
		}
		if (hero != null && hero.heroExcelEntity != null)
		{

			string abName = hero.heroExcelEntity.heroPrefab;
			string bundleName = abName + ".unity3d";
			if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(bundleName))
			{
				SingleBundleVersion singleBundleVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[bundleName];
				StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(bundleName, singleBundleVersion.version, singleBundleVersion.crcCode, true, onLoadABDone));
			}

		}
	}
	public void onLoadABDone(string abName)
	{
		// The prefab path is built from the bundle name with ".unity3d" removed.
		string realabname = abName.Replace(".unity3d", string.Empty);
		string Prefix = "_Character_";
		GameObject charObj = DorvimexAssetBundleReader.LoadAsset<GameObject>(Prefix, "Assets/Media/Ingame/Character/" + realabname + "/{0}.prefab", abName);
		GameObject instance = GameObject.Instantiate (charObj);


		if (instance != null)
		{
			// Any children already under heroModel are removed, so only this instance remains.
			if (heroModel.transform.childCount > 0)
			{
				foreach (Transform childtransform in heroModel.transform)
				{
					UI_PrefabLoader.DestroyGameObject(childtransform.gameObject);
				}
			}
			instance.transform.SetParent(heroModel.transform);
			instance.transform.localScale = CharacterModelScaleSize;
			instance.transform.localPosition = Vector3.zero;
			BattleUnitAI characterAI = instance.GetComponent<BattleUnitAI>();

			//做Layer相關的設定
			characterAnimator = characterAI.m_animator;
			characterAI.setSortingLayer("UI");
			characterAI.setSortingLayerOrder(29);




			foreach (Renderer renderer in instance.GetComponentsInChildren<Renderer>())
			{
				Material[] materials = renderer.sharedMaterials;

				// Each shared material's shader is replaced with the result of Shader.Find on that
				// shader's own name.
				for (int i = 0; i < materials.Length; i++) materials[i].shader = Shader.Find(materials[i].shader.name);
			}
			// 讓尚未解鎖的皮膚變暗
			int maxTier = HeroAwakenExcelManager.Instance.heroAwakenTable[hero.heroId].Count - 1;
			// The skin list comes from the last tier's row: with entries 0 to 3, Count is 4 and
			// maxTier is 3. Index a maps to tier a+1, so with nowTier 2 the skin at index 1 stays
			// bright and every other skin's attachments are dimmed.
			HeroAwakenExcelEntity awakenEntity = HeroAwakenExcelManager.Instance.GetDataByID(hero.heroId.ToString() + "_" + maxTier.ToString());
			List<string> skins = awakenEntity.skin;
			SkeletonRenderer skeleton = characterAI.getSkeleton();
			List<string> normalSkins = new List<string>();
			List<string> hightlightSkins = new List<string>();
			for (int a = 0; a < skins.Count; a++)
			{
				Skin skin = skeleton.skeleton.Data.FindSkin(skins[a]);
				if (skin != null)
				{
					// Each skin that is found gets applied in turn, so the last one found stays on
					// the skeleton.
					skeleton.skeleton.SetSkin(skins[a]);
					if (a == (nowTier - 1))
					{
						hightlightSkins = skin.attachmentsName;
					}
					else
					{
						normalSkins.AddRange(skin.attachmentsName);
					}
				}
			}
			foreach (string attachmentName in normalSkins)
			{
				// Each dimmed name is looked up as a slot with the same name.
				SkeletonExtensions.SetColor(skeleton.skeleton.FindSlot(attachmentName), new UnityEngine.Color(0.3f, 0.3f, 0.3f));
			}

			/// 因為這個人物模型是使用抓取遊戲內人物執行檔的方法，
			/// 所以有些script是必須要拿掉的。
			Destroy(instance.GetComponent<Rigidbody2D>());
			Destroy(instance.GetComponent<BoxCollider2D>());
			// BattleUnitAI is removed only after its animator and skeleton have been read above.
			Destroy(instance.GetComponent<BattleUnitAI>());
		}

		// The bundle is unloaded after its prefab has been instantiated.
		DorvimexAssetBundleReader.UnloadAssetBundle(abName);

		StartCoroutine(delayShow(instance));
	}

	/// <summary>
	/// Parks the model at (1000, 1000) for one fixed-update step, then moves it back to the origin
	/// if it still exists.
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

	/// <summary>
	/// Clicks on the current tab are ignored. Otherwise the new tab is highlighted and the panel is
	/// rebuilt, which also recreates the tabs.
	/// </summary>
	public void changePanel(int newTier)
	{
		if (nowTier == newTier)
		{
			return;
		}

		nowTier = newTier;
		setTierTabButtons();
		RenewData();
	}
	
	public void onRefreshUnlock()
	{
	}



	public void onClickRule()
	{
		UI_RulePopUpPanel.Instance.Show(UI_RulePopUpPanel.ruleOwner.HeroAwake);
	}
}
