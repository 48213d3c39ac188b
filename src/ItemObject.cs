/*
 * Draws an ItemDBEntity as up to four parts (back, picture, frame, quantity), each gated by a show
 * flag. Assigning the item property or calling setDisplayParameter reruns renew, which loads
 * sprites from the item's table data and picks the picture material. Pointer and click events are
 * passed to callbacks stored by setCallback, except that hero items open a hero display panel.
 * replaceByPrefab swaps a scene instance for a fresh prefab copy that keeps its place, item,
 * flags, callbacks and name.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine.EventSystems;
using System;
using Dorvimex.Core.Data;

public class ItemObject : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public Image imgItemBack;
	public Image imgItemPic;
	public Image imgItemFrame;
	public Text txtQuantity;
	
	/// <summary>
	/// Each flag decides whether renew loads a sprite or text for its part, and whether that part
	/// is enabled.
	/// </summary>
	public bool showBack = true;
	public bool showItem = true;
	public bool showFrame = true;
	public bool showQuantity = true;

	/// <summary>
	/// Assigned to the picture by renew according to the item's showMaterial.
	/// </summary>
	public Material blingMaterial;
	public Material rainbowMaterial;


	private ItemDBEntity _item;
	/// <summary>
	/// Called by OnClick only for items that are neither hero soul gems nor full heroes.
	/// </summary>
	private Action<ItemObject> onClick;
	private Action<ItemObject> onPointerDown;
	private Action<ItemObject> onPointerUp;

	public void OnPointerDown(PointerEventData eventData) {
		if (onPointerDown != null) onPointerDown(this);
	}
	
	public void OnPointerUp(PointerEventData eventData) {
		if (onPointerUp != null) onPointerUp(this);
	}

	/// <summary>
	/// Returns null for null input. Otherwise it destroys the original at once, so callers must
	/// keep the returned object. The copy takes the original's parent, sibling index, scale, local
	/// position, item, flags, callbacks and name.
	/// </summary>
	public static ItemObject replaceByPrefab(ItemObject itemObj) {

		if (itemObj == null) {
			return null;
		}

		GameObject itemObject = (GameObject)GameObject.Instantiate(Resources.Load("PrefabLoader/ItemObject"));
		ItemObject newObj = itemObject.GetComponent<ItemObject>();

		// Anchors are centred on the copy before the original's localPosition is copied onto it.
		newObj.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
		newObj.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
		
		newObj.transform.SetParent(itemObj.transform.parent);
		// Reusing the sibling index keeps the copy at the original's place in the parent's child
		// order.
		newObj.transform.SetSiblingIndex(itemObj.transform.GetSiblingIndex());
		newObj.transform.localScale = itemObj.transform.localScale;
		newObj.transform.localPosition = itemObj.transform.localPosition;
		
		// setItem and setDisplayParameter each call renew, so the copy is drawn with the copied
		// flags before its hidden parts are destroyed below.
		newObj.setItem(itemObj.item);
		newObj.setDisplayParameter(itemObj.showBack, itemObj.showItem, itemObj.showFrame, itemObj.showQuantity);
		newObj.setCallback(itemObj.onClick, itemObj.onPointerDown, itemObj.onPointerUp);
		newObj.name = itemObj.name;

		if (!itemObj.showBack) {
			DestroyImmediate(newObj.imgItemBack.gameObject);
		}
		if (!itemObj.showItem) {
			DestroyImmediate(newObj.imgItemPic.gameObject);
		}
		if (!itemObj.showFrame) {
			DestroyImmediate(newObj.imgItemFrame.gameObject);
		}
		if (!itemObj.showQuantity) {
			DestroyImmediate(newObj.txtQuantity.gameObject);
		}
		
		// DestroyImmediate removes the original within this call, not at the end of the frame.
		DestroyImmediate(itemObj.gameObject);
		
		return newObj;
	}
	
	/// <summary>
	/// The setter calls renew, so assigning an item redraws the object.
	/// </summary>
	public ItemDBEntity item {
		get {
			return this._item;
		}
		set {
			this._item = value;
			this.renew ();
		}
	}
	
	public void setItem (ItemDBEntity item) {
		this.item = item;
	}
	
	public void setDisplayParameter(bool showBack = true, bool showItem = true, bool showFrame = true, bool showQuantity = true)
	{
		this.showBack = showBack;
		this.showItem = showItem;
		this.showFrame = showFrame;
		this.showQuantity = showQuantity;
		this.renew();
	}
	
	public void setCallback (Action<ItemObject> onClick = null, Action<ItemObject> onPointerDown = null, Action<ItemObject> onPointerUp = null) {
		this.onClick = onClick;
		this.onPointerDown = onPointerDown;
		this.onPointerUp = onPointerUp;
	}

	/// <summary>
	/// With no item or no table data, every sprite and the text are cleared. Otherwise the back and
	/// frame come from the item's rank entry and the picture from its own entry. The enable step at
	/// the end runs in both cases.
	/// </summary>
	public void renew () {
		if (item == null || item.excelData == null) {
			imgItemBack.sprite = null;
			imgItemPic.sprite = null;
			imgItemFrame.sprite = null;
			txtQuantity.text = string.Empty;
		}
		else {
			if (imgItemBack != null && showBack) imgItemBack.sprite = ImageLoader.LoadItemFrame(item.excelData.rankExcelEntity.backPic);
			if (imgItemPic != null && showItem) imgItemPic.sprite = ImageLoader.LoadItemPic(item.excelData.itemPic);
			if (imgItemFrame != null && showFrame) imgItemFrame.sprite = ImageLoader.LoadItemFrame(item.excelData.rankExcelEntity.rankPic);
			
			// Added only when absent, so repeated renews do not stack copies of the component.
			if (imgItemPic.GetComponent<VertIndexAsUV1>() == null) {
				imgItemPic.gameObject.AddComponent<VertIndexAsUV1>();
			}

			// A showMaterial value not listed here leaves the picture's current material
			// unchanged.
			switch(item.excelData.showMaterial)
			{
				case ItemShowMaterialType.Bling:
					imgItemPic.material = blingMaterial;
					break;
				case ItemShowMaterialType.None:
					imgItemPic.material = null;
					break;
				case ItemShowMaterialType.Rainbow:
					imgItemPic.material = rainbowMaterial;
					break;
			}
				
			
			if (txtQuantity != null && showQuantity) {
				// Up to 999999 the exact count is shown. Above that it is divided by 1000 with
				// integer division, so 1234567 shows as 1234 followed by a green k.
				if (item.quantity <= 999999)
				{
					txtQuantity.text = item.quantity.ToString();
				}
				else
				{
					int newQuantity = item.quantity / 1000;
					txtQuantity.text = newQuantity.ToString() + "<color=#60FF00>k</color>";
				}
			}
			
		}

		if (imgItemBack != null) imgItemBack.enabled = showBack;
		if (imgItemPic != null) imgItemPic.enabled = showItem;
		if (imgItemFrame != null) imgItemFrame.enabled = showFrame;
		if (txtQuantity != null) txtQuantity.enabled = showQuantity;
	}
	
	/// <summary>
	/// Hero soul gems and full heroes open the hero display panel, using a new HeroDBEntity whose
	/// heroId is the matching attribute's baseValue. These two types never reach onClick.
	/// </summary>
	public void OnClick() {
		if (this.item.excelData.itemType == ItemType.HeroSoulGem)
		{

            ItemAttribute itemAttribute = item.excelData.itemAttributes[AttributeType.ItemHeroSoulGem];
            HeroDBEntity hero = new HeroDBEntity();
            hero.heroId = itemAttribute.baseValue;
            UI_MainUIManager.Instance.switchPanels(PanelName.DisplayHeroDetail, true, hero);
        }
		else if(this.item.excelData.itemType == ItemType.FullHero)
		{
            ItemAttribute itemAttribute = item.excelData.itemAttributes[AttributeType.ItemHero];
            HeroDBEntity hero = new HeroDBEntity();
            hero.heroId = itemAttribute.baseValue;
            UI_MainUIManager.Instance.switchPanels(PanelName.DisplayHeroDetail, true, hero);
        }
		else if(onClick != null)
		{
            onClick(this);
        }
	}

	/// <summary>
	/// Starts white and turns red when the player has no entry for the item id, or holds fewer than
	/// item.quantity. Holding 3 against 5 turns it red.
	/// </summary>
	public void SetQuantityTextRedIfNotEnough()
	{
		if (item != null)
		{
			if (txtQuantity != null)
			{
				txtQuantity.color = Color.white;
				if (DataManager.Instance.GetPlayerData.itemDictionary.ContainsKey(item.itemId))
				{
					if (DataManager.Instance.GetPlayerData.itemDictionary[item.itemId].quantity < item.quantity)
					{
						txtQuantity.color = Color.red;
					}
				}
				else
				{
					txtQuantity.color = Color.red;
				}
			}
		}
	}
}
