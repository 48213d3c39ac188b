/*
 * Shows the icon of the current shop's refresh-cost item and how many of it the player holds. It
 * reads the merchant through UI_ShopPanel.Instance.GetMerchant and redraws each time the panel is
 * shown.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UE = UnityEngine;
using UnityEngine.UI;

public class UI_ShopResourecePanel : MultiUIPanelBase
{
	public Image ResourcePicture;
	public Text ResourceAmount;
	private static UI_ShopResourecePanel m_instance;

	public static UI_ShopResourecePanel Instance
	{
		get
		{
			// Only Awake sets this, so it is null before Awake and after destroy.
			return m_instance;
		}
	}

	public override void Show(bool playAnimation = false)
	{
		base.Show(playAnimation);
	}

	protected override void OnShow()
	{
		base.OnShow();
		RenewData();
	}
	public override void RenewData()
	{
		base.RenewData();

		#region 取得商店Type
		setParameterByType();
		#endregion
	}

	private void setParameterByType()
	{
		var playerData = DataManager.Instance.GetPlayerData;
		UE.Sprite ResourcePictureTexture = null;
		MerchantDBEntity selectByType = UI_ShopPanel.Instance
		                                            .GetMerchant();
		if (selectByType != null)
		{
			UE.Sprite tempFrame = null;
			UE.Sprite tempImage = null;
			var itemEntity = selectByType.getRefreshCostItem;
			string IconPic = string.Empty;
			// With no cost item or no item data, the icon name stays empty, and that empty name is
			// passed to the loader.
			if (selectByType.getRefreshCostItem != null && selectByType.getRefreshCostItem.excelData != null)
			{
				IconPic = selectByType.getRefreshCostItem.excelData.itemPic;
			}
			ImageLoader.LoadItemPicAandFrame(IconPic, string.Empty, out tempImage, out tempFrame);
			ResourcePictureTexture = tempImage;
		}
		var itemQuantityStr = string.Empty;
		if (selectByType != null && selectByType.getRefreshCostItem != null)
		{
			var refreshCostItemID = selectByType.getRefreshCostItem.itemId;
			// The amount shown is how much of the cost item the player holds, not the refresh
			// price.
			var itemQuantity = playerData.getItemQuantity(refreshCostItemID);		
			itemQuantityStr = itemQuantity.ToString();
		}

		setParameter(ResourcePictureTexture, itemQuantityStr);
	}

	private void setParameter(
		UE.Sprite _resourcePicture,
        string _resourceAmount)
	{
		// A null sprite is assigned here too, which clears the picture when the shop has no cost
		// item.
		if (ResourcePicture != null)
		{
			ResourcePicture.sprite = _resourcePicture;
		}
        if (ResourceAmount != null)
		{
			ResourceAmount.text = _resourceAmount;
		}
	}
	#region Mono
	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	void Start()
	{
	}

	void Update()
	{
	}
	#endregion
}
