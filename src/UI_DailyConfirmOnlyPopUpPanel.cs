/*
 * Pops up a daily bonus confirmation. It always shows the normal reward, and it adds the VIP
 * reward when the player's VIP level meets the entry's required level. A lazily resolved singleton
 * is set in Awake and cleared in OnDestroy, and Instance falls back to the UI manager when it is
 * empty. Show rebuilds the reward list, sets the VIP widgets, and then calls base.Show, which
 * leads to OnShow and RenewData.
 */
using UnityEngine;

using Dorvimex;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

public class UI_DailyConfirmOnlyPopUpPanel : MultiUIPopUpPanel
    , IBlackGroundOnClick
{
    public GameObject vipTagLabel;
    public Image vipLevel;
    public Text title;
    public Text reachVipExplain;
	public Text getVipBonusTitle;
    public GameObject itemArea;

    private static UI_DailyConfirmOnlyPopUpPanel m_instance;
	public static UI_DailyConfirmOnlyPopUpPanel Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_DailyConfirmOnlyPopUpPanel>();
			}

			return m_instance;
		}
	}

	public override void Initialize ()
	{
		base.Initialize ();
	}

    public void Show(DailyBonusExcelEntity data)
    {
        // The badge sprite name pads the level to two digits, so level 5 loads "V05_S".
        vipLevel.sprite = ImageLoader.LoadOtherPic("V" + data.requestVIPLevel.ToString("00") + "_S");
        string word = PanelContentExcelManager.GetContentText("DailyConfirm_Explain");
        reachVipExplain.text = UI_Utility.ReplaceStringWithResourceContent(word, data.requestVIPLevel.ToString());
        getVipBonusTitle.gameObject.SetActive(true);
        vipTagLabel.SetActive(true);
        // The VIP-bonus block, which is the title's parent, starts hidden. It is only turned back
        // on when the player qualifies.
        getVipBonusTitle.gameObject.transform.parent.gameObject.SetActive(false);
        reachVipExplain.gameObject.SetActive(true);
        // Clearing the old reward objects first stops repeated Show calls from stacking rewards.
        UI_DailyConfirmOnlyPopUpPanel.DestroyAllChildGameObject(itemArea);

        setItem(data.normalItem, 0);
        // A required level of 0 never counts as qualifying, so such entries never add a VIP item.
        if (DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.level >= data.requestVIPLevel && data.requestVIPLevel != 0)
        {//if user has reach vipLevel, then show vip bonus
          setItem(data.vipItem, 1);
          getVipBonusTitle.gameObject.transform.parent.gameObject.SetActive(true);
          reachVipExplain.gameObject.SetActive(false);
        }
        // Entries with no VIP requirement hide the whole VIP part: title, explanation and tag.
        if (data.requestVIPLevel == 0)
        {
            getVipBonusTitle.gameObject.SetActive(false);
            reachVipExplain.gameObject.SetActive(false);
            vipTagLabel.SetActive(false);
        }
        base.Show(true);
    }

    public void setItem(ItemDBEntity data, int counter)
    {
        // Each call adds one Reward_SItem under itemArea. The counter is its index, 0 for the
        // normal reward and 1 for the VIP reward.
        GameObject scrollObject = UI_PrefabLoader.Load(PrefabName.Reward_SItem, itemArea, this.GetType());
        if (scrollObject != null)
        {
            Reward_SItem script = scrollObject.GetComponent<Reward_SItem>();
            script.InitializeSItem(counter, new ScrollViewSingleItem.OnClick(onClickItem));
            script.SetParameter(data, null);
        }
    }

	protected override void OnShow ()
	{
		base.OnShow ();

		RenewData ();
	}

	public override void RenewData ()
	{
	}

	public void BlackBackground_OnClick ()
	{
		Hide (true);
	}

	public void onClickItem(int index, GameObject item)
	{
	}

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
