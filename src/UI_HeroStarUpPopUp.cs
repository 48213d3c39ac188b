/*
 * Popup that marks a hero's star increase with before and after star images, per-attribute
 * comparison rows, an optional new-skill area and a live character model. Show builds two
 * temporary hero records that differ only in star, passes both to every attribute row, and keeps
 * the after record for renewHeroModel. That method clears the model holder and, if the hero's
 * prefab bundle is in the patcher's version table, starts a load that calls onLoadABDone. The
 * callback instantiates and prepares the model and unloads the bundle; delayShow and
 * playCharacterAnimatorWithDelay then place the model and fire its Victory trigger.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Spine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_HeroStarUpPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	
	[Serializable]
	public class RankUpAttributeText
	{
		public Text name;
		public Text attrFrom;
		public Text attrTo;
	}
	private static UI_HeroStarUpPopUp m_instance;
	public Image BeforeStarImage;
	public Image AfterStarImage;

	public List<UI_StarUpAttribute> attributeList = new List<UI_StarUpAttribute>();
	
	public GameObject newSkillArea;
	public Image newSkillPic;
	public Text newSkillName;
	public Text newSkillDescription;
	
	public static UI_HeroStarUpPopUp Instance
	{
		get { 
			if(m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroStarUpPopUp>();
			}
			return m_instance; 
		}
	}
	
	public override void Initialize()
	{
		base.Initialize();
	}
	

	public GameObject HeroModel;
	/// <summary>
	/// Reset to null at each rebuild and set once the new model loads; the delayed trigger is
	/// skipped while it is null.
	/// </summary>
	private Animator characterAnimator = null;
	
	/// <summary>
	/// After-star record from the latest Show; renewHeroModel and onLoadABDone read its prefab path
	/// and awakening skins.
	/// </summary>
	private HeroDBEntity m_currentHero;

	public void Show(HeroDBEntity hero, int beforeStar, int afterStar, HeroSkillDBEntity newSkill)
	{
		Show(true);
		
		// Both records copy id, exp and rank from the caller's hero, so each attribute row sees
		// only the star change.
		HeroDBEntity oldHero = new HeroDBEntity()
		{
			heroId = hero.heroId,
			exp = hero.exp,
			rank = hero.rank,
			star = beforeStar,
		};
		
		HeroDBEntity currentHero = new HeroDBEntity()
		{
			heroId = hero.heroId,
			exp = hero.exp,
			rank = hero.rank,
			star = afterStar,
		};

		m_currentHero = currentHero;
		
		BeforeStarImage.sprite = ImageLoader.LoadHeroStar( beforeStar, true );
		AfterStarImage.sprite = ImageLoader.LoadHeroStar( afterStar, true );
		
		foreach(UI_StarUpAttribute attribute in attributeList)
		{
			attribute.setData(oldHero, currentHero);
		}
		
		// A null skill hides the area; otherwise the skill name is inserted into a localized
		// template through string.Format.
		if(newSkill != null)
		{
			newSkillArea.SetActive(true);
			newSkillPic.sprite = ImageLoader.LoadSkillPicture(newSkill.excelData.skillIcon);
			string skillTemplate = PanelContentExcelManager.GetContentText("UI_HeroStarUpPopUp_newSkillName");
			newSkillName.text = string.Format(skillTemplate,newSkill.excelData.getName);
			newSkillDescription.text = newSkill.getDescription();
		}
		else
		{
			newSkillArea.SetActive(false);
		}
		
		renewHeroModel();
	}

	protected override void OnShow()
	{
		base.OnShow();
	}
	
	public override void RenewData()
	{
		base.RenewData();
	}
	
	private void renewHeroModel()
	{
		characterAnimator = null;
		if(HeroModel.transform.childCount > 0)
		{
			for(int i = 0; i < HeroModel.transform.childCount; ++i)
			{
				UI_PrefabLoader.DestroyGameObject(HeroModel.transform.GetChild(i).gameObject);
			}
		}
		// Without a current hero and its table entry, no load starts.
		if(m_currentHero != null && m_currentHero.heroExcelEntity != null)
		{
			string charPath = m_currentHero.heroExcelEntity.heroPrefab;
            
            // The bundle name is the prefab path plus ".unity3d"; onLoadABDone strips that suffix
            // to recover the path.
            string abName = charPath + ".unity3d";
            // Only bundles listed in the new version table load, using that entry's version and
            // CRC; an unlisted bundle means no model is shown.
            if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abName))
            {
                SingleBundleVersion bundleVer = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abName];
                StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName, bundleVer.version, bundleVer.crcCode, true, onLoadABDone));
            }
		}
	}
	public void onLoadABDone(string abName)
	{
		string charPath = abName.Replace(".unity3d",string.Empty);

		string level = "_Character_";

		// The path keeps a {0} placeholder, which LoadAsset receives unformatted along with the
		// level string.
		GameObject prefab = DorvimexAssetBundleReader.LoadAsset<GameObject>(level,"Assets/Media/Ingame/Character/" + charPath + "/{0}.prefab", abName);
		GameObject model = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if(model != null)
		{	
			// Clears the holder again right before attaching, so only the model from this callback
			// stays under it.
			if(HeroModel.transform.childCount > 0)
			{
				foreach(Transform child in HeroModel.transform)
				{
					UI_PrefabLoader.DestroyGameObject(child.gameObject);
				}
			}
			
			model.transform.SetParent(HeroModel.transform);
			model.transform.localPosition = Vector3.zero;
			{
				BattleUnitAI unit = model.GetComponent<BattleUnitAI>();
				characterAnimator = unit.m_animator;
				// Sorting layer and order are set through the battle unit so the model draws on
				// the "UI" layer.
				unit.setSortingLayer("UI");
				unit.setSortingLayerOrder(41);
				foreach(Renderer r in model.GetComponentsInChildren<Renderer>())
				{
					Material[] materials = r.sharedMaterials;
					
					for (int i  = 0; i < materials.Length; ++i) {
						// Each shared material's shader is replaced with the one Shader.Find
						// returns for the same name.
						materials[i].shader = Shader.Find(materials[i].shader.name);
					}
				}

				List<string> awakeningSkin = m_currentHero.heroAwakenExcelEntity.skin;
				{
					
					var allSkeletonName = unit.getSkeleton();
					// Each listed awakening skin that exists in the skeleton data is applied in
					// turn, so the last existing one in the list stays set.
					for (int i=0; i<awakeningSkin.Count; i++)
					{
						Skin skin = allSkeletonName.skeleton.data.FindSkin(awakeningSkin[i]);
						if (skin != null)
						{
							allSkeletonName.skeleton.SetSkin(awakeningSkin[i]);
						}
						
					}
					// Physics and AI components are removed after setup and only the visuals
					// remain; Unity's Destroy takes effect at the end of the frame, after the unit
					// has been used above.
					UnityEngine.Object.Destroy(model.GetComponent<Rigidbody2D>());
					UnityEngine.Object.Destroy(model.GetComponent<BoxCollider2D>());
					UnityEngine.Object.Destroy(model.GetComponent<BattleUnitAI>());
				}
			}
			
		}
		
		// The bundle is unloaded after the model is built, whether or not instantiation produced
		// one.
		DorvimexAssetBundleReader.UnloadAssetBundle(abName);
		
		StartCoroutine(delayShow(model));
	}
	
	public IEnumerator delayShow(GameObject charObj)
	{
		// The model sits at local (1000,1000,0) for one fixed-update wait, then returns to the
		// holder's origin if it still exists.
		charObj.transform.localPosition = new Vector3(1000,1000,0);

		yield return new WaitForFixedUpdate();
		
		if(charObj != null)
		{
			charObj.transform.localPosition = Vector3.zero;
		}
		
		StartCoroutine(playCharacterAnimatorWithDelay());
	}
	
	private IEnumerator playCharacterAnimatorWithDelay()
	{
		// Half a second after placement, the Victory trigger fires if an animator was found.
		yield return new WaitForSeconds(0.5f);
		if(characterAnimator != null)
		{
			characterAnimator.SetTrigger("Victory");
		}	
	}
	
	public void BlackBackground_OnClick()
	{
		Hide(true);
	}
	
	void Awake()
	{
		m_instance = this;
	}
	
	void OnDestroy()
	{
		m_instance = null;
	}
}
