/*
 * Drives one day's cell in a daily sign-in grid. One of two public init overloads fills it, either
 * from a daily-bonus table row checked against the player's bonus progress, or from an operation's
 * daily entry checked against a sign-in record. Both first call the private init to reset the cell
 * and wire its item. They then decide the checked mark, the VIP double label, the highlight and
 * the "VIP bonus not got" badge. Clicks and pointer events on the embedded item are forwarded as
 * this SignInItem through whichever callbacks setCallback stored.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using UnityEngine.UI;

public class SignInItem : MonoBehaviour {

	public Sprite today;
	public Sprite notToday;
	public ItemObject itemObj;
	public GameObject hasCheckParts;
	public bool hasChecked;
	public GameObject doubleLabel;
	public Image background;
	public Text txtItemName;
	public Image imgVIP;
	public GameObject hintAnimation;
	public GameObject gainItemsButton;
	public Image imgVIPBonusNotGet;

	public int id;
	public DailyBonusExcelEntity excelData;

	public System.Action<SignInItem> onClick_Callback;
	public System.Action<SignInItem> onPointerDown_Callback;
	public System.Action<SignInItem> onPointerUp_Callback;

	public void init(DailyBonusExcelEntity dailyBonus)
	{
		excelData = dailyBonus;
		init(dailyBonus.dayCount, dailyBonus.normalItem);

		Dorvimex.Game.Entity.PlayerDBEntity playerData = DataManager.Instance.GetPlayerData.playerDBEntity;
		// A day is claimed if it comes before dailyBonusCount, or equals it with today's normal
		// bonus already taken; e.g. count 5 with isNormalDailyBonusGot false marks days 1–4 only.
		bool has = (dailyBonus.dayCount < playerData.dailyBonusCount || (dailyBonus.dayCount == playerData.dailyBonusCount && playerData.isNormalDailyBonusGot));
		setAsChecked(has);

		setDailyVIPLevel(dailyBonus.requestVIPLevel);
		hintAnimation.SetActive(false);
		setShiningEffect(dailyBonus.isShining);

		// The badge shows only on a claimed day whose required VIP level is above the player's;
		// e.g. request 3, player level 1, claimed day gives true.
		bool hide = playerData.VIPLevelData.level >= dailyBonus.requestVIPLevel ? false : has;
		imgVIPBonusNotGet.gameObject.SetActive(hide);
	}

	public void init(XOperationBase xOperation, XOperation_Daily daily, XOperation_Daily_Record record, bool isEnable = true)
	{
		init(daily.dayCount, daily.normalItem);

		// A day is checked when currentDays + 1 exceeds its dayCount in both branches; e.g.
		// currentDays 3 marks days 1–3 as checked.
		bool hasChecked = 
			(record.isTodaySignIn && record.currentDays+1 > daily.dayCount) ||
			(!record.isTodaySignIn && record.currentDays+1 > daily.dayCount);
		setAsChecked(hasChecked);

		setDailyVIPLevel(daily.doubleVIPLevel);
		hintAnimation.SetActive(false);
		// Highlights only the next unclaimed day (currentDays + 1) while today is not yet signed,
		// and only when isEnable; the same flag reveals the claim button.
		bool shining = isEnable && (daily.dayCount == record.currentDays+1 && !record.isTodaySignIn);
		setShiningEffect(shining);
		gainItemsButton.SetActive(shining);

		imgVIPBonusNotGet.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// A positive level turns on the VIP icon, loaded from that level's VIP table row; zero or less
	/// hides the double label.
	/// </summary>
	private void setDailyVIPLevel(int vipLevel)
	{
		if(vipLevel > 0)
		{
			setDoubleLabel(true);
			VIPExcelEntity entityV = VIPExcelManager.Instance.GetDataByID(vipLevel);
			imgVIP.sprite = ImageLoader.LoadOtherPic(entityV.picSmall);

		}
		else
		{
			setDoubleLabel(false);
		}
	}
	
	/// <summary>
	/// The today sprite also starts the hint animation; the other branch leaves hintAnimation as
	/// callers set it, so both public inits switch it off first.
	/// </summary>
	private void setShiningEffect(bool isShining)
	{
		if(isShining)
		{
			background.sprite = today;
			hintAnimation.SetActive(true);
		}
		else
		{
			background.sprite = notToday;
		}
	}

	/// <summary>
	/// Shared reset run before either public init decides its own state: clears the checked mark,
	/// hides the claim button and routes the item's events to this cell's forwarding handlers.
	/// </summary>
	private void init(int sendID, Dorvimex.Game.Entity.ItemDBEntity itemData)
	{
		LocalizationText.replaceAllTextUnderGameObject(gameObject);

		hasCheckParts.SetActive(false);
		hasChecked = false;

		id = sendID;
		itemObj.setItem(itemData);
		itemObj.setDisplayParameter(true, true, true, true);
		itemObj.setCallback(onClick_Item, onPointerDown_Item, onPointerUp_Item);
		txtItemName.text = itemData.excelData.getName;
		gainItemsButton.SetActive(false);
	}

	public void setCallback(System.Action<SignInItem> onClick_Callback, System.Action<SignInItem> onPointerDown_Callback = null, System.Action<SignInItem> onPointerUp_Callback = null)
	{
		this.onClick_Callback = onClick_Callback;
		this.onPointerDown_Callback = onPointerDown_Callback;
		this.onPointerUp_Callback = onPointerUp_Callback;
	}

	/// <summary>
	/// Keeps the hasChecked field and the visible mark in step; with no argument it marks the cell
	/// checked.
	/// </summary>
	public void setAsChecked(bool isChecked = true){
		hasCheckParts.SetActive(isChecked);
		hasChecked = isChecked;
	}

	private void setDoubleLabel(bool isDouble){
		if (!isDouble) {
			doubleLabel.SetActive(false);
		}
	}

	public void onClick_Item(ItemObject item)
	{
		if(null != onClick_Callback)
			onClick_Callback(this);
	}

	/// <summary>
	/// The claim button reports through the same click callback as tapping the item, so a listener
	/// cannot tell the two apart.
	/// </summary>
	public void onClickToGainItem()
	{
		if(null != onClick_Callback)
			onClick_Callback(this);
	}

	public void onPointerDown_Item(ItemObject item)
	{
		if(null != onPointerDown_Callback)
			onPointerDown_Callback(this);
	}
	
	public void onPointerUp_Item(ItemObject item)
	{
		if(null != onPointerUp_Callback)
			onPointerUp_Callback(this);
	}
}
