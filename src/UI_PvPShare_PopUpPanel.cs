/*
 * PvP share panel whose share button opens the share dialog popup. Instance is assigned only in
 * Awake and cleared in OnDestroy, so it is null before this object awakes.
 */
using Dorvimex.Game.Entity;

public class UI_PvPShare_PopUpPanel : MultiUIPopUpPanel, IBlackGroundOnClick {

	private static UI_PvPShare_PopUpPanel m_instance;
	public static UI_PvPShare_PopUpPanel Instance {
		get {
			return m_instance;
		}
	}

	void Awake () {
		m_instance = this;
	}

	void OnDestroy () {
		m_instance = null;
	}

	public override void Initialize () {
		base.Initialize ();

	}

	public override void RenewData () {
	}

	protected override void OnShow () {
		base.OnShow ();
		RenewData ();
	}

	protected override void OnHide () {
		base.OnHide ();
	}

	public void BlackBackground_OnClick() {
		Hide (true);
	}

	/// <summary>
	/// UI_PvPShareDialogPopUP.Instance is likewise set only in that dialog's own Awake.
	/// </summary>
	public void onClickShareButton(){
		UI_PvPShareDialogPopUP.Instance.Show( true);

	}
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
