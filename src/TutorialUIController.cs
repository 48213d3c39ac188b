/*
 * Drives one tutorial step: it decides when the step's conditions hold, shows its object and
 * texts, and when the step ends it sets player flags, runs a special function and asks the manager
 * to look again. TutorialUIManager calls Check, calls TutorialStart when it picks this step, and
 * calls TutorialEnd once Check turns false. OnDisable also ends a step that is running. Three
 * private flags track progress: started, text closed and seen.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class TutorialUIController : MonoBehaviour {

	/// <summary>
	/// Static, so the sorting saved by one step that forces sort-by-id can be restored by a later
	/// step that has setBackOriginalSortingType set.
	/// </summary>
	public static HeroSortingType originSortingType;

	public List <TutorialCondition> conditionList= new List <TutorialCondition>();
	public GameObject uiObject;
	public bool isIgnoreGroupCondition = false;
	public bool forceHeroSortingById = false;
	public bool setBackOriginalSortingType = false;
	public bool forceDisplayTutorial = false;
    public bool allowLoopDisplay = false;
	public bool allowScrollView = false;
	private bool isTutorialStart = false;
	private bool isTutorialTextClose = false;
	private bool isThisTutorialSeen = false;
	public TutorialSpecialFunctionEnum specialFunction = TutorialSpecialFunctionEnum.None;
	public List <string> setPlayerPrefOnceDisable = new List <string>();
	public List<string> tutorialTextIDList = new List<string>();
	public List <Transform> tstc = new List<Transform>();

	/// <summary>
	/// True when there is no UI object. In that case the step counts as finished as soon as its
	/// large text closes.
	/// </summary>
	public bool disableOnTutorialTextClose {
		get {
			return this.uiObject == null;
		}
	}
	private TutorialGroupController _groupController;
	public TutorialGroupController groupController {
		get {
			if (this._groupController == null && this.transform.parent != null) {
				this._groupController = this.transform.parent.GetComponent<TutorialGroupController> ();
			}
			return this._groupController;
		}
	}
	
	/// <summary>
	/// Returns false once a started step's text has closed, once the step is seen, or at the first
	/// unmet condition in its own list and then in the parent group's list (unless group conditions
	/// are ignored). An unmet condition with isForceClose marks the step seen. Nothing shown here
	/// clears that flag, so such a step never passes again.
	/// </summary>
	public bool Check()
	{
		if (isTutorialStart && isTutorialTextClose)
			return false;
		
		if (isThisTutorialSeen)
			return false;

		foreach (TutorialCondition condition in conditionList) {
			if (!condition.isConditionMeets) {
				if (condition.isForceClose)
					isThisTutorialSeen = true;

				return false;
			}
		}
		
		if (!isIgnoreGroupCondition && groupController != null) {
			foreach (TutorialCondition condition in groupController.conditionList) {
				if (!condition.isConditionMeets) {
					if (condition.isForceClose)
						isThisTutorialSeen = true;
					
					return false;
				}
			}
		}
		return true;
	}
	
	public void TutorialStart()
	{
		this.isTutorialTextClose = false;
		this.isTutorialStart = true;
		if (uiObject != null)
			uiObject.SetActive (true);

		if (UI_NewCampaignPanel.Instance != null)
			UI_NewCampaignPanel.Instance.CloseHint ( );

		// Saves the current hero sorting before switching to sort-by-id. Because this runs before
		// the restore check, a step with both flags set ends up back on the saved value.
		if (forceHeroSortingById) {
			originSortingType = DataManager.Instance.clientPlayerData.heroSortType;
			DataManager.Instance.clientPlayerData.heroSortType = HeroSortingType.HeroSort_ById;
		}

		if (setBackOriginalSortingType) {
			DataManager.Instance.clientPlayerData.heroSortType = originSortingType;
		}

		List <TutorialTextExcelEntity> smallText = new List<TutorialTextExcelEntity>();
		List <TutorialTextExcelEntity> largeText = new List<TutorialTextExcelEntity>();

		foreach (string textID in tutorialTextIDList) {
			// Trims each ID before lookup. Unknown IDs, and entries whose type is neither Small
			// nor Large, are skipped.
			TutorialTextExcelEntity tmpEntity = DataWithIDManager<TutorialTextExcelEntity, string>.Instance.GetDataByID( textID.Trim() );

			if (tmpEntity != null) {
				if (tmpEntity.tutorialType == TutorialType.Small) {
					smallText.Add (tmpEntity);
				} else if (tmpEntity.tutorialType == TutorialType.Large) {
					largeText.Add (tmpEntity);
				}
			}
		}

		// Places the i-th small text at the local position of the i-th tstc entry, or at zero when
		// that entry is missing or null.
		for (int i = 0; i<smallText.Count; i++) {
			Vector3 addPos = Vector3.zero;
			if (tstc.Count>i&&tstc[i]!=null) {
				addPos = tstc[i].transform.localPosition;
			}
			TutorialSmallTextController tst = TutorialSmallTextController.Instance;
			if (tst!=null) {
				tst.AddShowString(smallText[i],addPos);
				this.isTutorialTextClose = false;
			}
		}

		foreach (TutorialTextExcelEntity entity in largeText) {
			TutorialLargeTextController.Instance.AddShowString( entity );
			// Only the large text controller reports its closing back to this step; small texts do
			// not.
			TutorialLargeTextController.Instance.onClose = OnTutorialTextClose;
			this.isTutorialTextClose = false;
		}

		// With no texts to show, the text counts as closed at once, so a step without a uiObject
		// fails its next Check and ends.
		if (smallText.Count==0&&largeText.Count==0) {
			OnTutorialTextClose ();
		}
	}
	
	/// <summary>
	/// Does nothing unless the step has started, so OnDisable and the manager cannot both run the
	/// end steps. The step is marked seen unless looping is allowed, and Check then rejects it for
	/// good.
	/// </summary>
	public void TutorialEnd()
	{
		if (!isTutorialStart)
			return;

		if (uiObject != null)
			uiObject.SetActive (false);

        if (!allowLoopDisplay)
			isThisTutorialSeen = true;

		isTutorialStart = false;
		isTutorialTextClose = false;

		TutorialSmallTextController.Instance.Close ();

		// Sets the flags before the special function runs; OpenGainItemByFlagPopup reads this same
		// flag list.
		foreach (string flag in setPlayerPrefOnceDisable)
			setFlag (flag);

		TutorialSpcialFunction.invoke (this, specialFunction);

		// Makes the manager scan for the next step on its next Update.
		TutorialUIManager.Instance.ForceCheck();
	}
	
	public void OnTutorialTextClose()
	{
		if (disableOnTutorialTextClose && isTutorialStart)
			isTutorialTextClose = true;
	}

	/// <summary>
	/// Skips flags the player already has. Flags whose ID contains "TEMP" are only added to the
	/// local flag table; all other flags go out through a set-flag request.
	/// </summary>
	public void setFlag(string flag)
	{
		if (!DataManager.Instance.GetPlayerData.hasFlag (flag)) {
			if (flag.Contains ("TEMP")) {
				DataManager.Instance.GetPlayerData.flagTable.Add (flag, new PlayerFlagDBEntity () { playerFlagId = flag });
			} else {
				SetPlayerFlagClientRequest gop = new SetPlayerFlagClientRequest (flag);
				gop.doGopSendRequest ();
			}
		}
	}
	
	/// <summary>
	/// Ends a running step when its object is disabled, so its flags and special function still
	/// apply.
	/// </summary>
	public void OnDisable()
	{
		if (isTutorialStart)
			TutorialEnd ();
	}
}
