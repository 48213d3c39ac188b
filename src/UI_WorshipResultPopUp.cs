/// <summary>
/// Bare result panel that shows and hides through the base panel and closes on a background click.
/// It registers itself as Instance in Awake, with no lookup fallback.
/// </summary>
public class UI_WorshipResultPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	private static UI_WorshipResultPopUp m_instance;

	public static UI_WorshipResultPopUp Instance => m_instance;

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
}
