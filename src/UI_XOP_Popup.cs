/*
 * Shows a popup that lists operation tiles for one category (gifts or others) and a detail pane
 * for the selected tile. setXOPType sets the title and the allowed operation types, then
 * setXOPButtonsArea rebuilds the tile grid: synthetic milk-gift tiles, lucky-bag tiles and
 * filtered, sorted standard operations, all registered in sitemTable by key. Clicking a tile goes
 * through onClick_SItem to setDetailSide, which swaps in a sub-panel prefab chosen by
 * getSubPanelType. The selected operation's ID and the popup type are saved into a widget config
 * and restored by OnLoadConfig. A one-shot default selection set through setDefaultShow is applied
 * by the next rebuild and then cleared.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.SevenSouls.Utilities.Localization;
using UnityEngine.UI;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Core.DataStructures;

public class UI_XOP_Popup : MultiUIPopUpPanel,IBlackGroundOnClick {

	#region Singleton
	private static UI_XOP_Popup m_instance;
	public static UI_XOP_Popup Instance {
		get {
			// Fetched lazily from the main UI manager and cached. OnDestroy clears the cache so
			// that the next access fetches again instead of returning a destroyed object.
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_XOP_Popup>();
			}
			return m_instance;
		}
	}
	private void OnDestroy()
	{
		m_instance = null;
	}
	#endregion



	public Text txtWholeTitle;
	public GridLayoutGroup gridXOPButtons;
	public Text txtXOPTitle;
	/// <summary>
	/// Maps each tile's operation key to its script. Keys must be unique across milk-gift,
	/// lucky-bag and standard tiles, because Dictionary.Add throws on a duplicate key.
	/// </summary>
	private Dictionary<int, UI_XOperation_SItem> sitemTable = new Dictionary<int, UI_XOperation_SItem>();
	private UI_XOperation_SItem currentXOPSitem;

	public ScrollRect detailSideRect;
	public UI_XOperationSubPanelBase subPanelScript;
	private string s_XOPOperationName = "XOPOperationName";
	private XOP_DefaultShowType m_defaultShowType = XOP_DefaultShowType.None;
	private string m_defaultShowKey = string.Empty;
	private Dorvimex.Game.XOperation.XOperationBase currentXOperation;
	private HashSet<Dorvimex.Game.Utilities.XOpeartionType> allowXOpType = new HashSet<Dorvimex.Game.Utilities.XOpeartionType> ();

	private XOP_PopupType xopType = XOP_PopupType.Gift;
	/// <summary>
	/// Parameter order matters: index 0 holds the target operation ID and index 1 holds the popup
	/// type, and OnLoadConfig reads them back by these indices.
	/// </summary>
	public UIWidgetConfig CreateConfig(XOP_PopupType xopType, int targetXOP){
		UIWidgetConfig config = base.CreateConfig ();
		config.paramList.Add (targetXOP);
		config.paramList.Add (xopType);
		return config;
	}

	public override UIWidgetConfig SaveConfig ()
	{
		// currentXOperation is set only once a tile was clicked; without one, a target that
		// matches no tile is saved so the rebuild's default selection stands.
		int targetXOP = this.currentXOperation != null ? this.currentXOperation.ID : int.MinValue;
		return CreateConfig(this.xopType, targetXOP);
	}

	
	protected override void OnLoadConfig (UIWidgetConfig config)
	{
		// Falls back to Gift when the config carries only a target. The type must be set before
		// the grid is built, because the allowed-type set filters the standard tiles.
		this.xopType = XOP_PopupType.Gift;
		if (config.paramList.Count > 1) {
			this.xopType = (XOP_PopupType)config.paramList[1];
		}
		setXOPType (this.xopType);
		setXOPButtonsArea ();
		if (config.paramList.Count > 0) {
			int targetXOP = (int)config.paramList[0];
			// Runs after setXOPButtonsArea has already made its default selection, so a stored
			// target that matches a tile overrides that default. A target of int.MinValue matches
			// nothing, so the default stands.
			if(sitemTable.ContainsKey(targetXOP)){
				sitemTable[targetXOP].OnClickSItem();
			}
		}

		base.OnLoadConfig (config);
	}

	/// <summary>
	/// The stored type and key are read only by the next setXOPButtonsArea, which clears them at
	/// its end. Call this before the rebuild, or the setting will not take effect.
	/// </summary>
	public void setDefaultShow(XOP_DefaultShowType defaultShowType, string defaultShowKey){
		this.m_defaultShowType = defaultShowType;
		this.m_defaultShowKey = defaultShowKey;

	}
	private void cleanDefaultShow(){
		this.m_defaultShowType = XOP_DefaultShowType.None;
		this.m_defaultShowKey = string.Empty;
	}

	
	public void Show(XOP_PopupType xopType)
	{
		setXOPType (xopType);
		setXOPButtonsArea ();
		base.Show (true);
	}
	private void setXOPType(XOP_PopupType xopType){
		this.xopType = xopType;
		
		if (txtWholeTitle != null) {
			// The localization key is the enum name appended to a prefix. For example, Gift gives
			// "XOP_Title_Gift".
			txtWholeTitle.text = PanelContentExcelManager.GetContentText("XOP_Title_"+xopType.ToString());
		}
		
		// Any popup type other than Gift or Others leaves the allowed set as it was. Neither set
		// includes Puzzle or WeightedGift, so those never appear as standard tiles.
		if (xopType == XOP_PopupType.Gift) {
			this.allowXOpType = new HashSet<Dorvimex.Game.Utilities.XOpeartionType>
			{
				Dorvimex.Game.Utilities.XOpeartionType.AccumPayment,
				Dorvimex.Game.Utilities.XOpeartionType.BuyableGift,
				Dorvimex.Game.Utilities.XOpeartionType.BuyableLevel,
				Dorvimex.Game.Utilities.XOpeartionType.BuyableMonth,
				Dorvimex.Game.Utilities.XOpeartionType.MilkGift,
			};
		} else if (xopType == XOP_PopupType.Others) {
			this.allowXOpType = new HashSet<Dorvimex.Game.Utilities.XOpeartionType>
			{
				Dorvimex.Game.Utilities.XOpeartionType.MessageOnly,
				Dorvimex.Game.Utilities.XOpeartionType.IncreaseRatio,
				Dorvimex.Game.Utilities.XOpeartionType.ItemExchange,
				Dorvimex.Game.Utilities.XOpeartionType.PurchaseBonus,
				Dorvimex.Game.Utilities.XOpeartionType.ExtraMission,
				Dorvimex.Game.Utilities.XOpeartionType.ExtraDailyBonus,
				Dorvimex.Game.Utilities.XOpeartionType.CampaignItemDrops,
				Dorvimex.Game.Utilities.XOpeartionType.PaymentActivity,
			};
		}
	}
	/// <summary>
	/// Reapplies the title and the allowed set for the current type, but does not rebuild the
	/// tiles. Use Show(XOP_PopupType) to refresh the grid.
	/// </summary>
	public override void Show(bool playAnimation = true){
		setXOPType (xopType);
		base.Show (playAnimation);
	}
	protected override void OnHide()
	{
		base.OnHide ();
		// Runs after the base hide and re-evaluates the new-content reminders for both categories,
		// because tile clicks change the read state through modifyXopState.
		NewContentReminder.Instance.checkXOPGift ();
		NewContentReminder.Instance.checkXOPOther ();
	}

	public void setXOPButtonsArea(){
		// Old tiles are destroyed and the table is emptied first, so a rebuild never mixes stale
		// scripts with new ones.
		MultiUIPanelBase.DestroyAllChildGameObject(gridXOPButtons.gameObject);
		sitemTable.Clear();
		List<Transform> reachLimitList = new List<Transform>();
		UI_XOperation_SItem forCheckBox = null;
		#region Milk Gift

		if (xopType == XOP_PopupType.Gift) {
			// Milk-gift tiles receive synthetic keys counting up from 70001. The counter advances
			// only after a tile is built.
			int tempGiftXOPKeyCounter = 70001;
			foreach(var kv in DataManager.Instance.GetPlayerData.milkGiftItemRecord)
			{
				kv.Key.xopTempKey = tempGiftXOPKeyCounter;
				MilkGiftItemRecord main = null;
				foreach(var sub in kv.Value){
					// If several sub-records are flagged main, the last one wins. An entry with
					// none gets no tile.
					if(sub.isMain){
						main = sub;
					}
				}
				if(main == null){
					continue;
				}
				
				var proccessed = XDataHelper.getMilkItemSprite(main);
				
				// Builds an in-memory operation so that milk gifts reuse the standard tile and
				// detail flow. leftPic carries the payment ID, the name comes from the processed
				// sprite data, and the other text fields are set to the database empty marker.
				XOperationBase xop = new XOperationBase ();
				xop.xOperationGenerator = new XOperationGenerator ();
				xop.xOperationGenerator.opeationType = Dorvimex.Game.Utilities.XOpeartionType.MilkGift;
				xop.xOperationGenerator.pic = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
				xop.xOperationGenerator.leftPic = kv.Key.paymentid;
				xop.xOperationGenerator.strName = proccessed.item4;
				xop.xOperationGenerator.strDesc = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
				xop.xOperationGenerator.strConstraintList = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
				xop.xOperationGenerator.strDisplayConstraintList = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
				xop.strWorkingTimeJudger = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
				xop.strDisplayTimeJudger = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
				xop.key = tempGiftXOPKeyCounter;
				xop.xOperationGenerator.isDisplayTime = true;
				xop.isEnable = true;
				xop.resetAll();

				GameObject tilePrefab = UI_PrefabLoader.Load(typeof(UI_XOperation_SItem_ForMilkGift).ToString(), gridXOPButtons.gameObject, GetType());
				UI_XOperation_SItem_ForMilkGift sItemScript = tilePrefab.GetComponent<UI_XOperation_SItem_ForMilkGift>();
				sItemScript.setData(xop, onClick_SItem, kv.Key, kv.Value, proccessed);

				sItemScript.setSelected(false);
				sitemTable.Add(xop.key, sItemScript);
				// A gift already bought at least once counts as reaching its limit and is moved to
				// the end of the grid later.
				if(kv.Key.alreadyBuyCount > 0){
					reachLimitList.Add(tilePrefab.transform);
				}

				if(m_defaultShowType == XOP_DefaultShowType.MilkGift){
					// The default key is matched against the payment ID, which is the same value
					// stored in leftPic above.
					if(m_defaultShowKey == kv.Key.paymentid){
						forCheckBox = sItemScript;
					}
				}

				tempGiftXOPKeyCounter++;

				
			}

			if(DataManager.Instance.GetPlayerData.weightedGiftList != null){


				var pData = DataManager.Instance.GetPlayerData;
				var xop = XOperationBaseManager.Instance.GetFirstWorkXOPByType(XOpeartionType.Puzzle,pData.playerDBEntity.serverId, pData.synchronizedNowTime);
				var ids = new List<int>();
				if(xop != null){
					XOperation_WeightedGiftManager.Instance.byOperationTable.TryGetValue(xop.generator_key, out var table);
					if(table != null){
						foreach(var kv in table){
							ids.Add(kv.Key);
						}
					}
				}
				
				foreach(var weightedGift in DataManager.Instance.GetPlayerData.weightedGiftList){
				
					// Only bags that can be bought at the server-synchronized time get a tile. The
					// table key is read from the script after setData has assigned its data.
					if(weightedGift.IsAvailableToBuyAtTime(DataManager.Instance.GetPlayerData.synchronizedNowTime)){
						
						GameObject tilePrefab = UI_PrefabLoader.Load(typeof(UI_XOperation_SItem_ForLuckyBag).ToString(), gridXOPButtons.gameObject, GetType());
						UI_XOperation_SItem_ForLuckyBag sItemScript = tilePrefab.GetComponent<UI_XOperation_SItem_ForLuckyBag>();
						sItemScript.setData(weightedGift, onClick_SItem);

						sItemScript.setSelected(false);
						sitemTable.Add(sItemScript.data.key, sItemScript);
						if(this.m_defaultShowType == XOP_DefaultShowType.WeightedGift){
							if(this.m_defaultShowKey == weightedGift.weightedGiftId.ToString()){
								forCheckBox = sItemScript;
							}
						}
						// A bag whose bought count has reached its buy limit counts as reaching
						// its limit, for example 3 bought with a limit of 3.
						if(weightedGift.alreadyBuyAmount >= weightedGift.excelData.buyLimit){
							reachLimitList.Add(tilePrefab.transform);
						}
					}
				}
			}
		}
		#endregion
		
		#region Standard
		List<Dorvimex.Game.XOperation.XOperationBase> xopList = new List<Dorvimex.Game.XOperation.XOperationBase>();
		foreach (var operation in XOperationBaseManager.Instance.GetList) {
			if (allowXOpType.Contains (operation.opeationType)) {
				var status = operation.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
				// Only operations that are working or on display, and that pass
				// shouldDisplayInRight, are listed.
				if(status == Dorvimex.Game.Utilities.XOperationStatus.Working || status == Dorvimex.Game.Utilities.XOperationStatus.Display){
					bool shouldAdd = shouldDisplayInRight(operation);
					if(shouldAdd)
					{
						xopList.Add(operation);
					}
				}
			}
		}


		// Sorts by ascending sequence, then by key. For example, (seq 5, key 9), (seq 5, key 2)
		// and (seq 3, key 7) become (3,7), (5,2), (5,9).
		xopList.Sort((Dorvimex.Game.XOperation.XOperationBase x, Dorvimex.Game.XOperation.XOperationBase y) => {
				if(x.sequence == y.sequence){
					return x.key.CompareTo(y.key);
				}
				return x.sequence.CompareTo(y.sequence);
				
			});
		int tempChildCounter = 0;
		foreach (var operation in xopList) {
			
			
			GameObject tilePrefab = UI_PrefabLoader.Load(typeof(UI_XOperation_SItem).ToString(), gridXOPButtons.gameObject, GetType());
			UI_XOperation_SItem sItemScript = tilePrefab.GetComponent<UI_XOperation_SItem>();
			sItemScript.setData(operation, onClick_SItem);
			sItemScript.setSelected(false);
			sitemTable.Add(operation.key, sItemScript);

			// The list is sorted, so operations with a sequence below 1000 arrive first and take
			// sibling indices 0, 1, 2… ahead of the milk-gift and lucky-bag tiles built earlier.
			// Higher sequences stay after those tiles.
			if (operation.sequence < 1000) {
				tilePrefab.transform.SetSiblingIndex (tempChildCounter);
				tempChildCounter++;
			}

			if (operation.opeationType == Dorvimex.Game.Utilities.XOpeartionType.BuyableGift) {
				
				Dorvimex.Game.XOperation.XOperation_Gift xOperationGift = null;
				if (operation.giftExtendTable.Count > 0) {
					xOperationGift = operation.giftExtendTable.First().Value;
				}
				
				if (xOperationGift != null) {
					// Only the first gift extension is checked. A tile that has hit its
					// server-wide or personal purchase counter counts as reaching its limit.
					var rule =new XOpBuyGiftGOP(operation.key, xOperationGift.key, DataManager.Instance.serverGiftRecordTable, true);
					var checkResult = rule.check(DataManager.Instance.GetPlayerData);
					if(checkResult == GameOPResultCode.GiftReachServerCounter || checkResult == GameOPResultCode.GiftReachPersonalCounter){
						reachLimitList.Add(tilePrefab.transform);
					}
				}
			}
		}
		#endregion
		// Runs after every tile exists, so limited tiles end up last while keeping their relative
		// order among themselves.
		foreach (var t in reachLimitList) {
			t.SetAsLastSibling ();
		}

		// Selects the requested default tile if one was found. Otherwise it selects the first
		// entry the dictionary enumerates. An empty grid selects nothing and leaves the detail
		// pane as it was.
		if (forCheckBox != null) {
			forCheckBox.OnClickSItem();
		} else if (sitemTable.Count > 0) {
			sitemTable.First().Value.OnClickSItem();
		} 
		cleanDefaultShow ();
	}
	public void onClick_SItem(UI_XOperation_SItem sitem){
		currentXOPSitem = sitem;
		foreach(UI_XOperation_SItem each in sitemTable.Values){
			// Exactly one tile is highlighted, found by reference comparison. The operation is
			// then marked in DataManager and the tile's reminder is refreshed before the detail
			// pane is rebuilt.
			each.setSelected(currentXOPSitem == each);
		}
		DataManager.Instance.modifyXopState (currentXOPSitem.data.ID, true);
		currentXOPSitem.refreshReminder();
		setDetailSide(sitem.data);
	}

	#region Left Functions
	public void setDetailSide(XOperationBase xOperation){
		Dictionary<DimensionName, string> dimensions = DataManager.Instance.GetDimensionDic ();		
		// Logs an analytics event under the operation's name before the pane is rebuilt.
		GoogleAnalyticsV4.instance.LogEvent ("XOP", "BannerOnClick", xOperation.strName, 0, dimensions);


		currentXOperation = xOperation;
		setDetailSide ();
	}
	public void setDetailSide(){
		var xOperation = currentXOperation;
		bool foundSelected = false;
		// With no current operation, only the title is cleared and the existing sub-panel stays in
		// place.
		if (xOperation == null) {
			txtXOPTitle.text = string.Empty;
			return;
		}
		foreach(UI_XOperation_SItem each in sitemTable.Values){
			if(each.data.key == xOperation.key){
				each.setSelected(true);
				foundSelected = true;
			}else{
				each.setSelected(false);
			}
		}
		
		
		// The pane is rebuilt only when some tile carries the same key. After a grid rebuild that
		// lacks the operation, the old title and sub-panel remain.
		if(foundSelected ){
			
			// Generator IDs below 100000 take a localized name keyed by the ID string. Larger IDs
			// display the generator's own name text.
			if(xOperation.xOperationGenerator.ID < 100000){
				txtXOPTitle.text = Localizer.GetLocalization(s_XOPOperationName, xOperation.xOperationGenerator.ID.ToString());
			}else{
				txtXOPTitle.text = xOperation.xOperationGenerator.strName;
			}
			
			if (subPanelScript != null) {
				// Unity's Destroy takes effect at the end of the frame. The reference is cleared
				// at once so the new panel replaces it immediately.
				Destroy(subPanelScript.gameObject);
				subPanelScript = null;
			}
			
			Type subPanelType = getSubPanelType(xOperation);
			GameObject tempSubPanelPrefab = UI_PrefabLoader.Load(subPanelType.ToString(), detailSideRect.gameObject, GetType());
			subPanelScript = tempSubPanelPrefab.GetComponent<UI_XOperationSubPanelBase>();
			subPanelScript.setData(xOperation, onClick_Sub_Navigation);
			// The month panel scrolls only its grid. Every other panel scrolls as a whole. The
			// panel is placed at the origin, and the scroll axes follow what the panel reports.
			if(subPanelScript is UI_XOperationSubPanel_BuyAbleMonth){
				detailSideRect.content = (subPanelScript as UI_XOperationSubPanel_BuyAbleMonth).monthGrid.GetComponent<RectTransform>();
			}else{
				detailSideRect.content = subPanelScript.GetComponent<RectTransform>();
			}

			subPanelScript.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
			detailSideRect.vertical = subPanelScript.isScrollVertical();
			detailSideRect.horizontal = subPanelScript.isScrollHorizontal();
		}
	}
	public void onClick_Sub_Navigation(UI_XOperationSubPanelBase sub){
		if( sub.data.clickAction == NavigationType.None){
			//do nothing;
		}else if( sub.data.clickAction == NavigationType.XOperation){
			try{
				// The parameter must be a popup type name such as "Others". The popup then
				// switches category in place. If Enum.Parse or the rebuild throws, the exception
				// is swallowed and the popup stays as it was.
				XOP_PopupType target = (XOP_PopupType)System.Enum.Parse(typeof(XOP_PopupType), sub.data.clickActionParam);
				setXOPType(target);
				setXOPButtonsArea();
			}catch(Exception e){

			}
		} else {
			bool navSuccess = NavigationHelper.navigate(sub.data.clickAction, sub.data.clickActionParam);
			// The popup hides without animation only when the navigation reports success.
			if(navSuccess){
				Hide(false);
			}
		}
	}

	public bool shouldDisplayInRight(Dorvimex.Game.XOperation.XOperationBase xopBase){
		// Only BuyableLevel operations are filtered. Every other type is always shown.
		if (xopBase.opeationType == Dorvimex.Game.Utilities.XOpeartionType.BuyableLevel) {
			try{
				Dorvimex.Game.XOperation.XOperation_Gift xOperationGift = xopBase.giftExtendTable.First ().Value;
				GiftExcelEntity giftEntity=GiftExcelManager.Instance.GetDataByID(xOperationGift.giftId);
				var rule =new XOpBuyGiftGOP(xopBase.key, xOperationGift.key, null, false);
				var checkResult = rule.check(DataManager.Instance.GetPlayerData);
				if(checkResult.IsGeneralSuccsess()){
					return true;
				}
				// This branch also shows the tile when the gift check fails on a constraint and
				// the constraint manager's current constraint is of the MoreThanVIP type.
				if(checkResult == GameOPResultCode.ConstraintNotMatch && ConstraintExcelManager.Instance.constraint.constraintType == ConstrinatType.MoreThanVIP){
					//如果沒達到VIP等級, 顯示使用倒數計時即可。
					return true;
				}

				
				var allItems =  giftEntity.getAllSpecialConsumable();
				// The tile is also shown when the player can delete one unit of any special
				// consumable in the gift. Otherwise it is hidden. Any exception, such as First on
				// an empty extension table, also hides it.
				foreach(var item in allItems){
					DeleteItemGOP checkItemRule = new DeleteItemGOP(item.itemId, 1, true);
					if(checkItemRule.checkDeletable(DataManager.Instance.GetPlayerData).IsGeneralSuccsess()){
						return true;
					}
				}
				return false;
				
			}catch(Exception e){
				return false;
			}
		} else {
			return true;
		}
	}

	public Type getSubPanelType(Dorvimex.Game.XOperation.XOperationBase data){
		// A null operation maps to the empty panel, and an unlisted operation type maps to the
		// error panel.
		if(data == null){
			return typeof(UI_XOperationSubPanel_Empty);
		}
		if(data.opeationType == Dorvimex.Game.Utilities.XOpeartionType.MessageOnly || data.opeationType == Dorvimex.Game.Utilities.XOpeartionType.IncreaseRatio
		   || data.opeationType == Dorvimex.Game.Utilities.XOpeartionType.CampaignItemDrops || data.opeationType == XOpeartionType.Puzzle ){
			return typeof(UI_XOperationSubPanel_Message);
		}else if( data.opeationType == Dorvimex.Game.Utilities.XOpeartionType.ItemExchange ) {
			return typeof(UI_XOperationSubPanel_Exchange);
		}else if( data.opeationType == Dorvimex.Game.Utilities.XOpeartionType.ExtraDailyBonus) {
			return typeof(UI_XOperationSubPanel_Daily);
		}else if( data.opeationType == Dorvimex.Game.Utilities.XOpeartionType.ExtraMission) {
			return typeof(UI_XOperationSubPanel_Mission);
		}else if(data.opeationType == Dorvimex.Game.Utilities.XOpeartionType.PurchaseBonus) {
			return typeof(UI_XOperationSubPanel_Payment);
		}else if(data.opeationType == Dorvimex.Game.Utilities.XOpeartionType.AccumPayment) {
			return typeof(UI_XOperationSubPanel_AccumPayment);
		}else if( data.opeationType == Dorvimex.Game.Utilities.XOpeartionType.BuyableGift|| data.opeationType == Dorvimex.Game.Utilities.XOpeartionType.MilkGift) {
			return typeof(UI_XOperationSubPanel_BuyAbleGift);
		}else if(data.opeationType == Dorvimex.Game.Utilities.XOpeartionType.WeightedGift){
			return typeof(UI_XOperationSubPanel_BuyableWeightedGift);
		}else if(data.opeationType == Dorvimex.Game.Utilities.XOpeartionType.BuyableMonth) {
			return typeof(UI_XOperationSubPanel_BuyAbleMonth);
		}else if(data.opeationType == Dorvimex.Game.Utilities.XOpeartionType.BuyableLevel) {
			return typeof(UI_XOperationSubPanel_BuyAbleLevel);
		}else if(data.opeationType == Dorvimex.Game.Utilities.XOpeartionType.PaymentActivity) {
			return typeof(UI_XOperationSubPanel_Universal);
		}else {
			return typeof(UI_XOperationSubPanel_Error);
		}
	}

	#endregion

	public void  onClick_TEMP(){
		// Looks up a payment entry by a fixed ID and hands it to the main UI manager's payment
		// handling.
		PaymentExcelEntity excel = PaymentExcelManager.Instance.GetDataByID("MilkGift_2");
		UI_MainUIManager.Instance.handlePayment (excel);
	}


	#region IBlackGroundOnClick implementation
	public void BlackBackground_OnClick ()
	{
		// Passes true, whereas the navigation path hides with false.
		Hide(true);
	}
	#endregion
}
