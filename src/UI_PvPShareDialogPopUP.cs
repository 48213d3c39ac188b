/*
 * Share dialog that contains a nested success popup. On each showing, OnShow calls RenewData,
 * which hides the success popup. The confirm button shows that popup, and clicking its background
 * hides it again. Instance is assigned only in Awake, with no fallback lookup, so it is null until
 * this object has awoken.
 */
using Dorvimex.Game.Entity;

public class UI_PvPShareDialogPopUP : MultiUIPopUpPanel, IBlackGroundOnClick {

	public UnityEngine.GameObject SuccessPopUp;
	private static UI_PvPShareDialogPopUP m_instance;
	public static UI_PvPShareDialogPopUP Instance {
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
		SuccessPopUp.SetActive (false);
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

	public void onClickConfirmButton(){
		SuccessPopUp.SetActive (true);
	}

	public void onClickPopUpBlackBackground(){
		SuccessPopUp.SetActive (false);
	}


}
