/*
 * Runs a sigil slot machine popup whose five reels show prefix, category, position, rarity and
 * star. A 1 or 11 draw request goes to the server. Its response fills a queue that is animated one
 * sigil at a time: StartAnimation spins the reels with rising stop times, and when every reel
 * reports done, OnAnimationEnd shows the result. onConfirm moves to the next sigil, or once the
 * queue is empty, slotFinish shows the summary of all sigils drawn. Category and position tickets
 * pin their reel to a chosen value, and their ids go with the request. currentSigil, lastSigil and
 * isSloting gate the skip buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_SigilSlotMachinePopUp : MultiUIPopUpPanel, IBlackGroundOnClick {

	[Serializable]
	public class SlotLock {
		public SlotLockType slotLockType;
		public GameObject lockPic;
		public GameObject lockButton;
		public GameObject lockCancleButton;

		public void setLock(Boolean isLock) {
			lockPic.SetActive(isLock);
			lockButton.SetActive(!isLock);
			lockCancleButton.SetActive(isLock);
		}
	}	


	public enum SlotLockType
	{
		Pre,
		Cat,
		Pos,
		Rar,
		Star
	}


    /// <summary>
    /// Set in Awake and cleared in OnDestroy; Instance falls back to asking UI_MainUIManager when
    /// it is null.
    /// </summary>
    private static UI_SigilSlotMachinePopUp m_instance;
	/// <summary>
	/// Sigils from the latest response still waiting to be animated, in server order.
	/// </summary>
	private Queue<SigilDBEntity> sigilQueue = new Queue<SigilDBEntity>();
	//to get new sigil
	private List<SigilDBEntity> getSigilList = new List<SigilDBEntity>();
	public SlotObject prefixSlot, catSlot, positionSlot, raritySlot, starSlot;
	private Dictionary<string, SlotObject> slotObjectMapping;

	public GameObject skipButtonArea, skipAllButton;
	public ItemObject costItem1, costItem11;
	public ItemObject currentItem;
	public GameObject resultPopup;
	public SigilObject sigilObject;
	public Text sigilName;
	public GameObject cover;
	public List<SlotLock> slotLockList;
	public GameObject catLock;
	public GameObject posLock;
	public GameObject specialPicArea;
	/// <summary>
	/// Zero means no ticket; a nonzero id is sent with each request and keeps StartAnimation from
	/// spinning that reel.
	/// </summary>
	private int currentUsingCatTicketItemId = 0;
	private int currentUsingPosTicketItemId = 0;
	private SigilDBEntity currentSigil = null;
	/// <summary>
	/// Final entry of the latest response, used by skip-all to snap the reels to the end result.
	/// </summary>
	private SigilDBEntity lastSigil = null;
	/// <summary>
	/// True from the star reel's start until the result shows; skip buttons and the special picture
	/// do nothing while it is false.
	/// </summary>
	private Boolean isSloting = false;

	//Time in which slotting stops
	private float slotTime = 2.0f;

	public static UI_SigilSlotMachinePopUp Instance { get { 
			if (m_instance == null)
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SigilSlotMachinePopUp> ();
			return m_instance;
		} 
	}

	void Awake() {
		m_instance = this;
	}

	void OnDestroy() {
		m_instance = null;
	}

	/// <summary>
	/// Refreshes the held balance before the one-time reel setup so the counter is current on every
	/// opening.
	/// </summary>
	public override void Show (bool playAnimation = true) {
		UpdateCurrentItem ();
		this.initSlotData ();
		base.Show (playAnimation);
	}

	/// <summary>
	/// Initializes the slot data.
	/// </summary>
	private void initSlotData() {
		// slotObjectMapping is built here and nowhere else, so its null check makes the setup run
		// once per instance.
		if (this.slotObjectMapping == null) {
			//gold cost init
			this.costItem1.setItem(GameDefinitions.Instance.SIGIL_SLOT_MACHINE_COST);
			// The 11-draw cost is shown as ten times the single cost, e.g. a single cost of 100
			// displays 1000.
			ItemDBEntity itemDBEntity = new ItemDBEntity (GameDefinitions.Instance.SIGIL_SLOT_MACHINE_COST.itemId, GameDefinitions.Instance.SIGIL_SLOT_MACHINE_COST.quantity * 10, 0);
			this.costItem11.setItem(itemDBEntity);
			UpdateCurrentItem ();
			specialPicArea.SetActive (false);
			skipButtonArea.SetActive (false);

			//cons init
			initLockButton();

			//slot init
			this.slotObjectMapping = new Dictionary<string, SlotObject>();
			this.slotObjectMapping["prefixSlot"] = this.prefixSlot;
			this.slotObjectMapping["catSlot"] = this.catSlot;
			this.slotObjectMapping["positionSlot"] = this.positionSlot;
			this.slotObjectMapping["raritySlot"] = this.raritySlot;
			this.slotObjectMapping["starSlot"] = this.starSlot;

			// Must run after the mapping is filled, since it iterates that mapping to attach the
			// done handler.
			addWorkDoneCallback();

			SigilDropGroupExcelEntity dropGroup = SigilDropGroupExcelManager.Instance.GetDataByID(GameDefinitions.Instance.SIGIL_SLOT_MACHINE_GROUP_ID);
			List<DorvimexTuple<string, string>> prefixList = new List<DorvimexTuple<string, string>>();
            // A null or empty allowed list means every prefix in the prefix table is offered; the
            // category and position reels below follow the same rule.
            if (dropGroup.avaiablePrefix == null || dropGroup.avaiablePrefix.Count == 0) {
                foreach (SigilPrefixExcelEntity excel in SigilPrefixExcelManager.Instance.GetList)
                {
                    prefixList.Add(new DorvimexTuple<string, string>(excel.getName, excel.id));
                }
            } else {
			    foreach (string id in dropGroup.avaiablePrefix) {
				    SigilPrefixExcelEntity excel = SigilPrefixExcelManager.Instance.GetDataByID(id);
					prefixList.Add(new DorvimexTuple<string, string>(excel.getName, excel.id));
			    }
            }
			// Each tuple pairs what the reel shows (a name, or a picture path for reels given a
			// loader) with the id that set and setDefaultValue later receive.
			this.prefixSlot.init(prefixList, string.Empty, null, 25f);

			List<DorvimexTuple<string, string>> catList = new List<DorvimexTuple<string, string>>();
            if (dropGroup.availableCat == null || dropGroup.availableCat.Count == 0) {
                foreach (SigilCategoryExcelEntity excel in SigilCategoryExcelManager.Instance.GetList)
                {
                    catList.Add(new DorvimexTuple<string, string>(excel.sigilPic, excel.id));
                }
            } else {
			    foreach (string id in dropGroup.availableCat) {
				    SigilCategoryExcelEntity excel = SigilCategoryExcelManager.Instance.GetDataByID(id);
					catList.Add(new DorvimexTuple<string, string>(excel.sigilPic, excel.id));
			    }
            }
			this.catSlot.init(catList, string.Empty, ImageLoader.LoadSigilPic, 150f);

			List<DorvimexTuple<string, string>> posList = new List<DorvimexTuple<string, string>>();
            if (dropGroup.availablePos == null || dropGroup.availablePos.Count == 0) {
                foreach (SigilPositionExcelEntity excel in SigilPositionExcelManager.Instance.GetList)
                {
                    posList.Add(new DorvimexTuple<string, string>(excel.positionPic, excel.id));
                }
            } else {
			    foreach (string id in dropGroup.availablePos) {
				    SigilPositionExcelEntity excel = SigilPositionExcelManager.Instance.GetDataByID(id);
					posList.Add(new DorvimexTuple<string, string>(excel.positionPic, excel.id));
			    }
            }
			this.positionSlot.init(posList, string.Empty, ImageLoader.LoadSigilPic, 120f);

			List<DorvimexTuple<string, string>> rarityList = new List<DorvimexTuple<string, string>>();
			foreach(SigilRarityExcelEntity excel in SigilRarityExcelManager.Instance.GetList)
				rarityList.Add(new DorvimexTuple<string, string>(excel.getName, excel.id.ToString()));
			// Rarity entries appear in the reverse of the table's order.
			rarityList.Reverse();
			this.raritySlot.init(rarityList, string.Empty, null, 25f);

			List<DorvimexTuple<string, string>> starList = new List<DorvimexTuple<string, string>>();
			string strStarFormat = PanelContentExcelManager.GetContentText("Sigil_Star");
			List<SigilDropStarExcelEntity> stars = SigilDropStarExcelManager.Instance.GetList.FindAll(s => s.groupId == dropGroup.starGroup);
			foreach (SigilDropStarExcelEntity starExcel in stars) {
				// A star group can hold several rows with the same star value; only the first is
				// kept, e.g. rows 3, 3, 4 give entries for 3 and 4, then the reverse makes it 4,
				// 3.
				if (!starList.Exists (f => f.item2 == starExcel.star.ToString ()))
					starList.Add (new DorvimexTuple<string, string> (string.Format (strStarFormat, starExcel.star), starExcel.star.ToString()));
			}
			starList.Reverse();
			this.starSlot.init(starList, string.Empty, null, 25f);
		}
	}

	/// <summary>
	/// Updates the current item. 
	/// </summary>
	public void UpdateCurrentItem() {
		// Shows the player's held quantity of the cost item, not the price.
		ItemDBEntity itemDBEntity = new ItemDBEntity (GameDefinitions.Instance.SIGIL_SLOT_MACHINE_COST.itemId, DataManager.Instance.GetPlayerData.getItemQuantity(GameDefinitions.Instance.SIGIL_SLOT_MACHINE_COST.itemId), 0);
		this.currentItem.setItem (itemDBEntity);
	}

	/// <summary>
	/// Buttons the on click. Called when jump One times click
	/// </summary>
	public void OnStartButtonClick() {
		// A single draw; the ticket ids are zero when no ticket is chosen.
		GenerateRandomSigil_ClientRequest request = new GenerateRandomSigil_ClientRequest(1, currentUsingCatTicketItemId, currentUsingPosTicketItemId, OnGenerateRandomSigilCallback);
		request.DoGOP_SendRequest ();
	}

	/// <summary>
	/// Buttons the on click. Called when jump Ten + 1 times click
	/// </summary>
	public void OnStartButton11Click() {
		GenerateRandomSigil_ClientRequest request = new GenerateRandomSigil_ClientRequest(11, currentUsingCatTicketItemId, currentUsingPosTicketItemId, OnGenerateRandomSigilCallback);
		request.DoGOP_SendRequest ();
	}

	private void OnGenerateRandomSigilCallback(GenerateRandomSigilResponse response) {
		// Runs before the success check so the balance is refreshed even when the draw fails.
		UpdateCurrentItem ();
		if (response.result.IsGeneralSuccsess())
		{
			// The cover stays up until slotFinish, across all queued sigils.
			cover.SetActive (true);
			sigilQueue.Clear ();
			foreach (var item in response.sigilList) {
				sigilQueue.Enqueue (item);
				lastSigil = item;
			}

			// Sorting happens after queueing, so animation follows server order while the summary
			// is ordered by star.
			getSigilList = response.sigilList;
			getSigilList.Sort ((x, y) =>{
				return y.CompareTo(SigilSortingOrder.SigilSorting_Decreasing, SigilSortingType.SigilSorting_Star, x);
			});
			startNextSigil ();
		}
	}


	/// <summary>
	/// Returns false on an empty queue, which tells onConfirm to finish the session.
	/// </summary>
	private Boolean startNextSigil() {
		if (sigilQueue.Count > 0) {
			currentSigil = sigilQueue.Dequeue ();
			StartCoroutine(this.StartAnimation(currentSigil));
			return true;
		} else {
			return false;
		}
	}


    /// <summary>
    /// Reels start 0.1 s apart, and each stops later than the one before because slotTime only
    /// grows. Reels locked by a ticket are not spun and keep the ticket's value. The final flag
    /// passed to set is true for rarity 3 or more and for star 5 or more.
    /// </summary>
    private IEnumerator StartAnimation(SigilDBEntity sigilData)
    {
		slotTime = 2.5f;
		prefixSlot.set(getNextRandomSlotTime(false), sigilData.prefix, 2.0f);
		yield return new WaitForSeconds(0.1f);

		if (currentUsingCatTicketItemId == 0) {
			catSlot.set(getNextRandomSlotTime(false), sigilData.category, 2.0f);
			yield return new WaitForSeconds(0.1f);
		}

		if (currentUsingPosTicketItemId == 0) {
			positionSlot.set(getNextRandomSlotTime(false), sigilData.position, 2.0f);
			yield return new WaitForSeconds(0.1f);
		}

		raritySlot.set(getNextRandomSlotTime(false), sigilData.Rarity.ToString(), 2.0f, sigilData.Rarity >= 3);
		yield return new WaitForSeconds(0.1f);

        float lastTime = getNextRandomSlotTime(true);
        starSlot.set(lastTime, sigilData.star.ToString(), 3.0f, sigilData.star >= 5);
		//skip button show when sloting starts
		skipButtonArea.SetActive(true);
		isSloting = true;

        // Waits until shortly before the star reel stops. If the sigil has 5 or more stars and no
        // skip has cleared isSloting, Random.Range(0, 2) picks 0 or 1, so the special picture
        // shows about half the time.
        yield return new WaitForSeconds(lastTime - 3.0f);
		if (sigilData.star >= 5 && isSloting && UnityEngine.Random.Range(0, 2) == 0)  {
			specialPicArea.SetActive(true);
		}
    }

    private float getNextRandomSlotTime(bool isLast=false)
    {
		// Each call adds 0.5 to 1.0 s, and the last call adds a further 3 to 5 s; e.g. 2.5 + 0.7
		// gives 3.2, then a last call of 0.6 + 4.0 gives 7.8.
		slotTime += UnityEngine.Random.Range(0.5f, 1.0f) + (isLast ? UnityEngine.Random.Range(3.0f, 5.0f) : 0);
        return slotTime;
    }

	private void addWorkDoneCallback() {
		foreach(KeyValuePair<string, SlotObject> kvp in this.slotObjectMapping) {
			kvp.Value.workDoneCallBack = this.slotWorkDoneHandler;
		}
	}

	/// <summary>
	/// Only the reel that finishes while no other reel is still working triggers the result.
	/// </summary>
	private void slotWorkDoneHandler() {
		foreach(KeyValuePair<string, SlotObject> kvp in this.slotObjectMapping) {
			if (kvp.Value.onWork)
				return;
		} 
		OnAnimationEnd();
	}

    public void OnAnimationEnd()
    {
		// Clearing isSloting here makes the skip buttons and the pending special-picture roll do
		// nothing for this sigil.
		isSloting = false;
		sigilObject.setItem (currentSigil);
		sigilName.text = currentSigil.GetName;
		resultPopup.SetActive (true);
    }

	public void onConfirm() {
		isSloting = false;
		resultPopup.SetActive (false);
		if (!startNextSigil ())
			slotFinish ();
	}

	/// <summary>
	/// Shows every drawn sigil, resets the skip targets and drops the cover.
	/// </summary>
	private void slotFinish() {
		UI_ConfirmOnlyPopUp.Instance.Show ("", null, getSigilList, null);
		skipButtonArea.SetActive (false);
		currentSigil = null;
		lastSigil = null;
		cover.SetActive (false);
	}

	private void initLockButton() {
		foreach (SlotLock slotLock in slotLockList) {
			slotLock.setLock (false);
		}
	}

	/// <summary>
	/// Only slotLockList entries of the given type change; other locks keep their state.
	/// </summary>
	private void slotLockHandler(SlotLockType slotLockType, Boolean isLock) {
		foreach (SlotLock slotLock in slotLockList) {
			if (slotLock.slotLockType == slotLockType)
				slotLock.setLock (isLock);
		}
	}

	/// <summary>
	/// Offers every held item with the category-ticket attribute and a quantity above zero;
	/// ClearCatItem and SetCatItem are passed to the popup as its callbacks.
	/// </summary>
	public void OnCatConstraintButtonClick() {
		List<ItemDBEntity> itemList = new List<ItemDBEntity> ();
		foreach (var item in DataManager.Instance.GetPlayerData.itemDictionary.Values) {
			if (item.excelData != null && 
				item.excelData.itemAttributes.ContainsKey(AttributeType.SigilCatTicket)
				&& item.quantity > 0)
				itemList.Add (item);
		}
		if (itemList.Count > 0)
			UI_ConfirmOnlyPopUp.Instance.Show("SigilSlotMachine_UseCatTicketTitle", itemList, null, ClearCatItem, SetCatItem);
		else {
			string alert = PanelContentExcelManager.GetContentText("SigilSlotMachine_NoCatTickets");
			TextAlertSystem.Instance.Show (TextAlertMessageType.Alert, alert, 1.5f);
		}
	}

	public void ClearCatItem() {
		currentUsingCatTicketItemId = 0;
		slotLockHandler (SlotLockType.Cat, false);
	}

	/// <summary>
	/// The first string of the ticket attribute is the category id; the reel is preset to it and,
	/// since currentUsingCatTicketItemId is now nonzero, StartAnimation leaves it unspun.
	/// </summary>
	private void SetCatItem(Reward_SItem item) {
		UI_ConfirmOnlyPopUp.Instance.Hide ();
		currentUsingCatTicketItemId = item.itemObject.item.itemId;
		ItemExcelEntity itm = item.itemObject.item.excelData;
		List<string> toChangeCatId = itm.itemAttributes [AttributeType.SigilCatTicket].stringValue;
		SigilCategoryExcelEntity cat = SigilCategoryExcelManager.Instance.GetDataByID (toChangeCatId [0]);
		catSlot.setDefaultValue (cat.id);
		slotLockHandler (SlotLockType.Cat, true);
	}

	public void OnPosConstraintButtonClick() {
		List<ItemDBEntity> itemList = new List<ItemDBEntity> ();
		foreach (var item in DataManager.Instance.GetPlayerData.itemDictionary.Values) {
			if (item.excelData != null && 
				item.excelData.itemAttributes.ContainsKey(AttributeType.SigilPosTicket) 
				&& item.quantity > 0)
				itemList.Add (item);
		}
		if (itemList.Count > 0)
			UI_ConfirmOnlyPopUp.Instance.Show("SigilSlotMachine_UsePosTicketTitle", itemList, null, ClearPosItem, SetPosItem);
		else {
			string alert = PanelContentExcelManager.GetContentText("SigilSlotMachine_NoPosTickets");
			TextAlertSystem.Instance.Show (TextAlertMessageType.Alert, alert, 1.5f);
		}
	}

	public void ClearPosItem() {
		currentUsingPosTicketItemId = 0;
		slotLockHandler (SlotLockType.Pos, false);
	}

	/// <summary>
	/// Works like SetCatItem, but for the position reel and its ticket attribute.
	/// </summary>
	private void SetPosItem(Reward_SItem item) {
		UI_ConfirmOnlyPopUp.Instance.Hide ();
		currentUsingPosTicketItemId = item.itemObject.item.itemId;
		ItemExcelEntity itm = item.itemObject.item.excelData;
		List<string> toChangePosId = itm.itemAttributes [AttributeType.SigilPosTicket].stringValue;
		SigilPositionExcelEntity pos = SigilPositionExcelManager.Instance.GetDataByID (toChangePosId [0]);
		positionSlot.setDefaultValue (pos.id);
		slotLockHandler (SlotLockType.Pos, true);
	}

	/// <summary>
	/// Snaps every reel to the current sigil and shows its result at once.
	/// </summary>
	public void OnSkipButtonClick() {
		if (currentSigil != null && isSloting) {
			prefixSlot.setDefaultValue (currentSigil.prefix);
			catSlot.setDefaultValue (currentSigil.category);
			positionSlot.setDefaultValue (currentSigil.position);
			raritySlot.setDefaultValue (currentSigil.Rarity.ToString ());
			starSlot.setDefaultValue (currentSigil.star.ToString ());
			OnAnimationEnd ();
		}
	}

	/// <summary>
	/// Snaps the reels to the last sigil and empties the queue, so onConfirm goes straight to
	/// slotFinish. The summary still lists every sigil through getSigilList.
	/// </summary>
	public void OnSkipAllButtonClick() {
		if (lastSigil != null && isSloting) {
			prefixSlot.setDefaultValue (lastSigil.prefix);
			catSlot.setDefaultValue (lastSigil.category);
			positionSlot.setDefaultValue (lastSigil.position);
			raritySlot.setDefaultValue (lastSigil.Rarity.ToString ());
			starSlot.setDefaultValue (lastSigil.star.ToString ());
			sigilQueue.Clear ();
			onConfirm ();
		}
	}

	public void OnSigilCoinPlusButtonClick() {
		UI_PaymentPopUp.Instance.Show (UI_PaymentPopUp.SubPanelName.OnSale, PaymentType.CashToSigilGold);
	}


	#region IBlackGroundOnClick implementation
	/// <summary>
	/// Tapping the dark backdrop closes the popup.
	/// </summary>
	public void BlackBackground_OnClick ()
	{
		this.Hide (true);
	}
	#endregion
}
