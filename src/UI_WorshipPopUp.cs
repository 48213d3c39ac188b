/*
 * Offers a free worship and a gold worship, and both open the result popup. The gold one first
 * needs at least cost (10000) gold; otherwise an insufficient-gold alert is shown. Player data is
 * re-read on each show.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_WorshipPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	private static UI_WorshipPopUp m_instance;

	private PlayerData pd;

	private int cost = 10000;

	/// <summary>
	/// Set only by Awake, with no lookup fallback, so it is null until this panel has awoken.
	/// </summary>
	public static UI_WorshipPopUp Instance => m_instance;

	private void Awake()
	{
		m_instance = this;
	}

	private void OnDestroy()
	{
		m_instance = null;
	}

	public override void Initialize()
	{
		base.Initialize();
	}

	public override void RenewData()
	{
	}

	protected override void OnShow()
	{
		base.OnShow();
		pd = DataManager.Instance.GetPlayerData;
		RenewData();
	}

	protected override void OnHide()
	{
		base.OnHide();
	}

	public void BlackBackground_OnClick()
	{
		Hide();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void onClickFreeWorshipButton()
	{
		UI_WorshipResultPopUp.Instance.Show();
	}

	public void onClickGoldWorshipButton()
	{
		if (pd.getGoldValue() < cost)
		{
			TextAlertSystem.Instance.Show(GameOPResultCode.NoSufficentGold);
        }
        else
        {
            UI_WorshipResultPopUp.Instance.Show();
        }
    }
}
