/*
 * PvP start-to-chat popup with no data of its own: RenewData is empty, and the popup only closes
 * when the dark background is clicked. Instance is set only in Awake and cleared in OnDestroy,
 * with no lookup through the main UI manager.
 */
using Dorvimex.Game.Entity;

public class UI_PvPStartToChatPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {

	private static UI_PvPStartToChatPopUp m_instance;
	public static UI_PvPStartToChatPopUp Instance {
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

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
