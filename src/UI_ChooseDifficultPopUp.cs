/*
 * Shows the choices for one campaign chapter and turns a click on a stage item into a move to the
 * stage-information panel. The chapter comes either from Show or from a saved panel config, which
 * stores it as its single parameter. Each time the panel is shown or its config is loaded,
 * RenewData refreshes the sub-items, the parameters and the localized titles. When a stage item is
 * clicked, its stage ID is wrapped in a NormalFightData and handed to the main UI manager. Awake
 * registers the instance as the shared singleton and OnDestroy clears it.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_ChooseDifficultPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	public UnityEngine.UI.Text RemainCount;
	public ItemObject energyItemObj;
	public UnityEngine.UI.Text EnergyCost;
	public GameObject StageGrid;
	public Color StageDisableColor = Color.grey;
	public UnityEngine.UI.Text txtSubTitle;
	public UnityEngine.UI.Text difficultyTitle;
	public UnityEngine.UI.Text quotaTitle;
	public UnityEngine.UI.Text energyTitle;
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it points only at a live popup or is null.
	/// </summary>
	private static UI_ChooseDifficultPopUp m_instance;

	public static UI_ChooseDifficultPopUp Instance
	{
		get
		{
			// If Awake has not run yet, the manager is asked for the popup. Callers may still get
			// null if the manager has none.
			if(m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ChooseDifficultPopUp>();
			}
			return m_instance;
		}
	}

	private enum Parameter
	{
		CampaignChapterExcelEntity_chapterData = 0,
	}

	//chapterData
	private CampaignChapterExcelEntity m_chapterData = null;

	public CampaignChapterExcelEntity ChapterData
	{
		get
		{
			return m_chapterData;
		}
	}

	private Dictionary<int, ChooseDifficultStage_SItem> m_indexToSItemDict;
	private Dictionary<int, CampaignStageExcelEntity> m_indexToStageEntityDict;

	/// <summary>
	/// The lookup dictionaries are created before base.Initialize runs, so any base-class step that
	/// reaches this class's overrides finds them ready. The energy icon is then bound to the player
	/// energy item ID.
	/// </summary>
	public override void Initialize()
	{
		m_indexToSItemDict = new Dictionary<int, ChooseDifficultStage_SItem>();
		m_indexToStageEntityDict = new Dictionary<int, CampaignStageExcelEntity>();

		base.Initialize();
		energyItemObj.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_PLAYER_ENERGY_ID, 0, 0f));
	}
	protected override void OnLoadConfig(UIWidgetConfig config)
	{
		base.OnLoadConfig(config);
		// Index 0 matches SaveConfig, which adds the chapter as the first and only entry of
		// paramList, so a saved config restores the same chapter.
		CampaignChapterExcelEntity param0 = config.GetParamter<CampaignChapterExcelEntity>((int)Parameter.CampaignChapterExcelEntity_chapterData);
		m_chapterData = param0;
		RenewData();
	}

	public override UIWidgetConfig SaveConfig()
	{
		UIWidgetConfig config = new UIWidgetConfig(this);
		config.paramList.Add(m_chapterData);
		return config;
	}

	public void Show(CampaignChapterExcelEntity chapterData)
	{
		// The chapter is stored before base.Show(true), so any refresh that call triggers already
		// reads the new chapter.
		this.m_chapterData = chapterData;
		base.Show(true);
	}

	protected override void OnShow()
	{
		base.OnShow();
		RenewData();
	}

	public override void RenewData()
	{
		base.RenewData();

		// Sub-items are built before their data is applied, and the titles come last. Every call
		// re-reads the three localized title keys.
		setSItem();
		setSItemData();

		//set parameter of values, this is not for sub_items
		setParameter();
		setText ();
	}
	
	public void setText()
	{
		this.difficultyTitle.text = PanelContentExcelManager.GetContentText("SpecialStage_DifficultyTitle");
		this.quotaTitle.text = PanelContentExcelManager.GetContentText("SpecialStage_QuotaTitle");
		this.energyTitle.text = PanelContentExcelManager.GetContentText("SpecialStage_EnergyTitle");
	}

	#region stage sitem

	private void setSItem()
	{
	}

	private void setSItemData()
	{
	}

	/// <summary>
	/// Returns null for an index that has no entry, so callers must check the result.
	/// </summary>
	private ChooseDifficultStage_SItem getSItem(int index)
	{
		if (m_indexToSItemDict.ContainsKey(index))
		{
			return m_indexToSItemDict[index];
		}
		return null;
	}

	public void StageSItem_OnClick(ChooseDifficultStage_SItem stageButton)
	{
		// The clicked item carries its own stage. A NormalFightData is built from that stage's ID
		// and passed to the StageInformation panel together with the stage and the "Normal" tag.
		CampaignStageExcelEntity chooseStage = stageButton.stage;
		
		NormalFightData fightData = new NormalFightData (chooseStage.ID);
		UI_MainUIManager.Instance.switchPanels(PanelName.StageInformation, true, null, null, chooseStage, fightData, null, null, -1, "Normal");
	}

	#endregion

	private void setParameter()
	{
	}

	/// <summary>
	/// Each label is written only if it is assigned in the scene. The sprite argument is accepted
	/// but not applied here.
	/// </summary>
	private void setParameter(string _remainCount, Sprite _energyPicture, string _energyCost)
	{
		if(RemainCount != null)
		{
			RemainCount.text = _remainCount;
		}

		if(EnergyCost != null)
		{
			EnergyCost.text = _energyCost;
		}
	}

	#region blackground_onclick
	/// <summary>
	/// The close button and the background click both hide the panel with the same Hide(true) call.
	/// </summary>
	public void ClostButton_OnClick()
	{
		this.Hide(true);
	}

	public void BlackBackground_OnClick()
	{
		this.Hide(true);
	}
	#endregion

	private void Awake()
	{
		m_instance = this;
	}
	
	private void OnDestroy()
	{
		m_instance = null;
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
	
	}
}
