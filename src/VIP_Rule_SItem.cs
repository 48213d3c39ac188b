/*
 * Fills one scroll-list cell for a VIP level with its icon and description. When the level has
 * items, the cell also shows a sale pack with prices, item icons and a buy button. SetParameter
 * stores the level data that checkBuyButton and the purchase use, and checkBuyButton turns the
 * local purchase check into the button's material, lock, text and visibility. A buy tap sends a
 * request. On success the response refreshes the button, shows the gained items and logs spending
 * and gains to Google Analytics; on failure it shows an alert.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

//VIP描述格子
public class VIP_Rule_SItem : ScrollViewSingleItem 
{
	public Image VIP_Level;
	public Text VIP_Content;
	public GameObject salePackArea;
	public Text salePackName;
	public Text originalPrice;
	public Text onSalePrice;

	public Transform itemArea;
	public Button buyButton;

	public GameObject lockObject;
	public Text originalPriceTitle;
	public Text onSalePriceTitle;
	public Text buyButtonText;

	public ReturnBonusItemFactory returnBonusItemFactory;

	/// <summary>
	/// Set only by SetParameter. checkBuyButton and onCLickBuyButton read its level, so
	/// SetParameter must run first.
	/// </summary>
	private VIPExcelEntity vipData;

	public void SetParameter(string level, VIPExcelEntity vipData)
	{
		// A null entry leaves the cell as it was.
		if(vipData == null) return;

		this.vipData = vipData;

		originalPriceTitle.text = PanelContentExcelManager.GetContentText("Payment_VIPPackOriginalPrice");
		onSalePriceTitle.text = PanelContentExcelManager.GetContentText("Payment_VIPPackOnSalePrice");
		buyButtonText.text = PanelContentExcelManager.GetContentText("Payment_VIPPackBuyButton");

		VIP_Level.sprite = ImageLoader.LoadOtherPic(vipData.picSmall);

		VIP_Content.text = vipData.getDescription;
		// The sale pack area and buy button state are updated only when the level has items.
		if(vipData.itemList != null && vipData.itemList.Count > 0) {
			salePackArea.SetActive(true);

	    	salePackName.text = vipData.salePackName + PanelContentExcelManager.GetContentText("Merchant_SalePackLower");

			originalPrice.text = vipData.originalPrice.ToString();
			
			onSalePrice.text = vipData.onSalePrice.ToString();


			returnBonusItemFactory.setReturnBonusData(GameDefinitions.Instance.ITEM_DIAMOND_ID, vipData.onSalePrice);

			// Clears earlier item icons so that a reused cell does not keep the previous level's
			// items.
			MultiUIPanelBase.DestroyAllChildGameObject(itemArea.gameObject);

			for(int i = 0; i < vipData.itemList.Count; i++)
	        {
		        GameObject tempObject = UI_PrefabLoader.Load(PrefabName.ItemObject, itemArea.gameObject,this.GetType());

				ItemObject tempItemObject = tempObject.GetComponent<ItemObject>();
				// Each item icon is shown at 0.8 scale. Pressing it opens a tooltip and releasing
				// it closes the tooltip.
				tempObject.transform.localScale = Vector3.one*0.8f;

			    tempItemObject.setItem(vipData.itemList[i]);

				tempItemObject.setDisplayParameter(true,true,true,true);
				tempItemObject.setCallback(null, onDown_Item, onUp_Item);
	        }

			checkBuyButton();
		}
		else {
			salePackArea.SetActive(false);
		}
	}

	public void checkBuyButton()
	{
		BuyVIPGiftGOP buyVIPGiftGOP = new BuyVIPGiftGOP(vipData.level);

		GameOPResultCode error = buyVIPGiftGOP.check( DataManager.Instance.GetPlayerData );

		// Defaults: GreyScaleMat_Normal material, no lock, empty text, button visible.
		MaterialName buttonMatName = MaterialName.GreyScaleMat_Normal;
		bool lockActive = false;

		string statusText = string.Empty;
		bool buttonActive = true;

		// Below the required VIP level, the button is greyed, the lock is shown and there is no
		// text. An already-bought gift is greyed with the already-bought text. Too few diamonds
		// still shows as buyable, the same as success.
		if(error == GameOPResultCode.YouDoNotReachVIPLevel) {
			buttonMatName = MaterialName.GreyScaleMat_GreyScale;

			lockActive = true;
			statusText = string.Empty;
		}
		else if(error == GameOPResultCode.YouAlreadyBuyThisVIPGift) {
			buttonMatName = MaterialName.GreyScaleMat_GreyScale;
			statusText = PanelContentExcelManager.GetContentText("VIP_Gift_AlreadyBuy");
		}
		else if(error == GameOPResultCode.NoSufficentDiamond) {
			statusText = PanelContentExcelManager.GetContentText("VIP_Gift_Buyable");
		}
		else if( error.IsGeneralSuccsess() ) {
			statusText = PanelContentExcelManager.GetContentText("VIP_Gift_Buyable");
		}
		else {
			// Any other result code hides the button.
			buttonActive = false;
		}
			
		
		buyButton.image.ChangeImageMaterial(buttonMatName);

		buyButtonText.text = statusText;

		lockObject.SetActive(lockActive);

		buyButton.gameObject.SetActive(buttonActive);
	}

	public void onCLickBuyButton()
	{
		// The check only refreshes the button. The request is sent whatever it returns, and the
		// result arrives in BuyVIPGiftResponse.
		checkBuyButton();

		VIPGiftClientRequest vipRequest = new VIPGiftClientRequest(vipData.level,BuyVIPGiftResponse);
		vipRequest.doGopSendRequest();
	}

	public void BuyVIPGiftResponse(BuyVIPGiftResponse response)
	{
		// The button is refreshed on every response, success or not.
		checkBuyButton();

		if( response.resultCode.IsGeneralSuccsess() ) {
			UI_MainUIManager.Instance.RenewResourcesPanelAction();

			UI_GetVIPItemPopUp.Instance.Show(response.gainItemList);



			//Local Data
			Dictionary<DimensionName,string> dimensionDic = DataManager.Instance.GetDimensionDic();

			// Every event below is labelled with the price item's id and quantity.
			dimensionDic.Add(DimensionName.FromId, PathName.PaymentPanel.ToString());
			dimensionDic.Add(DimensionName.Type, "BuyVIPGiftOperation");

			//DeleteItem

			Dictionary<DimensionName,string> dimensionDic_deleteItem = new Dictionary<DimensionName, string>(dimensionDic);
			dimensionDic_deleteItem.Add(DimensionName.Operation, "Delete");

			List<ItemDBEntity> tempDeleteItemList = new List<ItemDBEntity>();
			tempDeleteItemList.Add(response.priceItem);

			Dictionary<MetricName, string> metricDeleteItem = Utility.GetMetricDicByItemList(tempDeleteItemList);

			GoogleAnalyticsV4.instance.LogEvent("BuyVIPGift", "Delete", response.priceItem.itemId.ToString(), (long)response.priceItem.quantity, dimensionDic_deleteItem, metricDeleteItem);

			//GainItem

			dimensionDic.Add(DimensionName.Operation, "Gain");

			Dictionary<MetricName, string> metricGainItem = Utility.GetMetricDicByItemList(response.gainItemList,true);

			GoogleAnalyticsV4.instance.LogEvent("BuyVIPGift", "Gain", response.priceItem.itemId.ToString(), (long)response.priceItem.quantity, dimensionDic, metricGainItem);



			// Hero and soul gem rewards each get one extra event, with the hero id in DValue. A
			// full hero's MV is the summon price of its starting star; a soul gem's MV is its
			// quantity.
			foreach(ItemDBEntity itemDB in response.gainItemList) {
				if(itemDB.excelData.itemType == ItemType.FullHero) {
					Dictionary<DimensionName,string> dimensionDic_GainHero = new Dictionary<DimensionName, string>(dimensionDic);

					int itemHeroId = itemDB.excelData.itemAttributes[AttributeType.ItemHero].baseValue;

					//Gain
					dimensionDic_GainHero.Add(DimensionName.DValue, itemHeroId.ToString());
					Dictionary<MetricName, string> metricGainHeroItem = new Dictionary<MetricName, string>();

					HeroExcelEntity tempHeroEntity = HeroExcelManager.Instance.GetDataByID(itemHeroId);
					HeroStarPriceExcelEntity tempHeroStarPriceEntity = HeroStarPriceExcelManager.Instance.GetDataByID(tempHeroEntity.startingStar);

					metricGainHeroItem.Add(MetricName.MV, tempHeroStarPriceEntity.summonPrice.ToString());
					GoogleAnalyticsV4.instance.LogEvent("BuyVIPGift", "Gain", response.priceItem.itemId.ToString(), (long)response.priceItem.quantity, dimensionDic_GainHero, metricGainHeroItem);
				}
				else if(itemDB.excelData.itemType == ItemType.HeroSoulGem) {
					Dictionary<DimensionName,string> dimensionDic_GainHero = new Dictionary<DimensionName, string>(dimensionDic);

					int itemHeroId = itemDB.excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue;
					
					//Gain
					dimensionDic_GainHero.Add(DimensionName.DValue, itemHeroId.ToString());
					Dictionary<MetricName, string> metricGainHeroItem = new Dictionary<MetricName, string>();

					metricGainHeroItem.Add(MetricName.MV, itemDB.quantity.ToString());
					GoogleAnalyticsV4.instance.LogEvent("BuyVIPGift", "Gain", response.priceItem.itemId.ToString(), (long)response.priceItem.quantity, dimensionDic_GainHero, metricGainHeroItem);
				}
			}

		}
		else {
			// Shows the failure code as an alert for 1.5 seconds.
			TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
		}
	}


	private void onDown_Item(ItemObject obj)
	{	
		ItemDBEntity itemDB = obj.item;

		RectTransform itemRect = obj.GetComponent<RectTransform>();

		NewToolTipContent_Item newToolTipContent = NewToolTip.instance.getContent<NewToolTipContent_Item>();
		newToolTipContent.item = itemDB;
		

		// The tooltip anchors to the item's rect, with Top, Bottom and CenterOfScreen as the
		// preferred sides.
		NewToolTip.instance.Show(itemRect, newToolTipContent, new List<ToolTipSide>{ToolTipSide.Top,ToolTipSide.Bottom,ToolTipSide.CenterOfScreen});
	}

	private void onUp_Item(ItemObject obj)
	{	
		NewToolTip.instance.closeAll();
	}

	void Awake () {
	
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
