/*
 * Item slot for an awakening material that shows the item's back, picture and rank frame, plus an
 * "owned/required" count read from the player's item dictionary. Setting the item or the display
 * flags re-renders the slot through renew, and pointer and click events go to optional callbacks.
 * replaceByPrefab swaps a placeholder in a layout for a fresh prefab instance that copies its
 * place, item, flags and callbacks. SetQuantityTextRedIfNotEnough colours the count red when the
 * player owns too few, and playAnimation turns on the effect that every renew switches off.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AwakenMaterialObject : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler
{
	public Image imgItemBack;

	public Image imgItemPic;

	public Image imgItemFrame;

	public Text txtQuantity;

	public Material blingMaterial;

	public Material rainbowMaterial;

	public GameObject materialAnimation;

	private ItemDBEntity _item;

	private Action<AwakenMaterialObject> onClick;

	/// <summary>
	/// Callbacks stay null until setCallback is called, and a null callback makes the matching
	/// event do nothing.
	/// </summary>
	private Action<AwakenMaterialObject> onPointerDown;

	private Action<AwakenMaterialObject> onPointerUp;

	public bool showBack = true;

	public bool showItem = true;

	public bool showFrame = true;

	public bool showQuantity = true;

	public void OnPointerDown(PointerEventData eventData)
	{
		if (onPointerDown != null)
		{
			onPointerDown(this);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (onPointerUp != null)
		{
			onPointerUp(this);
		}
	}

	public static AwakenMaterialObject replaceByPrefab(AwakenMaterialObject itemObj)
	{
		if (itemObj == null)
		{
			return null;
		}
		// Loads the prefab by its Resources path and instantiates it.
		GameObject gameObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("PrefabLoader/AwakenMaterialObject")) as GameObject;
		AwakenMaterialObject component = gameObject.GetComponent<AwakenMaterialObject>();
		// Centre anchors on both corners let the copied localPosition place the new instance where
		// the placeholder was.
		component.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
		component.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
		component.transform.SetParent(itemObj.transform.parent);
		// Taking the placeholder's sibling index keeps the new instance in the same place in the
		// parent's layout order.
		component.transform.SetSiblingIndex(itemObj.transform.GetSiblingIndex());
		component.transform.localScale = itemObj.transform.localScale;
		component.transform.localPosition = itemObj.transform.localPosition;
		// setItem renders with the prefab's default flags, and setDisplayParameter then renders
		// again with the placeholder's flags.
		component.setItem(itemObj.item);
		component.setDisplayParameter(itemObj.showBack, itemObj.showItem, itemObj.showFrame, itemObj.showQuantity);
		component.setCallback(itemObj.onClick, itemObj.onPointerDown, itemObj.onPointerUp);
		component.name = itemObj.name;
		// Hidden parts are destroyed outright rather than just disabled, so the returned instance
		// no longer has those children.
		if (!itemObj.showBack)
		{
			UnityEngine.Object.DestroyImmediate(component.imgItemBack.gameObject);
		}
		if (!itemObj.showItem)
		{
			UnityEngine.Object.DestroyImmediate(component.imgItemPic.gameObject);
		}
		if (!itemObj.showFrame)
		{
			UnityEngine.Object.DestroyImmediate(component.imgItemFrame.gameObject);
		}
		if (!itemObj.showQuantity)
		{
			UnityEngine.Object.DestroyImmediate(component.txtQuantity.gameObject);
		}
		// The placeholder is destroyed at once, so callers must keep only the returned component.
		UnityEngine.Object.DestroyImmediate(itemObj.gameObject);
		return component;
	}

	/// <summary>
	/// Assigning the item re-renders the slot at once, which also hides any playing material
	/// animation.
	/// </summary>
	public ItemDBEntity item
	{
		get
		{
			return _item;
		}
		set
		{
			_item = value;
			renew();
		}
	}

	public void setItem(ItemDBEntity item)
	{
		this.item = item;
	}

	public void setDisplayParameter(bool showBack = true, bool showItem = true, bool showFrame = true, bool showQuantity = true)
	{
		this.showBack = showBack;
		this.showItem = showItem;
		this.showFrame = showFrame;
		this.showQuantity = showQuantity;
		renew();
	}

	public void setCallback(Action<AwakenMaterialObject> onClick = null, Action<AwakenMaterialObject> onPointerDown = null, Action<AwakenMaterialObject> onPointerUp = null)
	{
		this.onClick = onClick;
		this.onPointerDown = onPointerDown;
		this.onPointerUp = onPointerUp;
	}

	public void renew()
	{
		// Each render turns off the material animation, so playAnimation must be called after any
		// data or flag change to show it.
		materialAnimation.SetActive(value: false);
		// A null item or one without table data clears every sprite and the count text.
		if (item == null || item.excelData == null)
		{
			imgItemBack.sprite = null;
			imgItemPic.sprite = null;
			imgItemFrame.sprite = null;
			txtQuantity.text = string.Empty;
		}
		else
		{
			if (imgItemBack != null && showBack)
			{
				imgItemBack.sprite = ImageLoader.LoadItemFrame(item.excelData.rankExcelEntity.backPic);
			}
			if (imgItemPic != null && showItem)
			{
				imgItemPic.sprite = ImageLoader.LoadItemPic(item.excelData.itemPic);
			}
			if (imgItemFrame != null && showFrame)
			{
				imgItemFrame.sprite = ImageLoader.LoadItemFrame(item.excelData.rankExcelEntity.rankPic);
			}
			// The vertex-index component is added only once, before a material is assigned to the
			// picture.
			if (imgItemPic.GetComponent<VertIndexAsUV1>() == null)
			{
				imgItemPic.gameObject.AddComponent<VertIndexAsUV1>();
			}
			// A showMaterial value other than these three leaves the picture's previous material
			// in place.
			switch (item.excelData.showMaterial)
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
			if (txtQuantity != null && showQuantity)
			{
				// An item missing from the player's dictionary counts as owned 0.
				int ownedQuantity = 0;
				if (DataManager.Instance.GetPlayerData.itemDictionary.ContainsKey(item.itemId))
				{
					ownedQuantity = DataManager.Instance.GetPlayerData.itemDictionary[item.itemId].quantity;
				}
				// Counts above 999999 are shown in thousands with a green k, so 1234567 becomes
				// "1234k"; integer division drops the remainder.
				if (ownedQuantity <= 999999)
				{
					txtQuantity.text = ownedQuantity.ToString();
				}
				else
				{
					txtQuantity.text = (ownedQuantity / 1000).ToString() + "<color=#60FF00>k</color>";
				}
			}
			if (txtQuantity != null && showQuantity)
			{
				if (item.quantity <= 999999)
				{
					// The required amount is appended after the owned count, so owning 5 of a
					// required 12 reads "5/12".
					txtQuantity.text = txtQuantity.text + "/" + item.quantity;
				}
				else
				{
					txtQuantity.text = txtQuantity.text + "/" + item.quantity / 1000 + "<color=#60FF00>k</color>";
				}
			}
		}
		// The enabled flags are applied even when the item is null, so hidden parts stay hidden on
		// an empty slot.
		if (imgItemBack != null)
		{
			imgItemBack.enabled = showBack;
		}
		if (imgItemPic != null)
		{
			imgItemPic.enabled = showItem;
		}
		if (imgItemFrame != null)
		{
			imgItemFrame.enabled = showFrame;
		}
		if (txtQuantity != null)
		{
			txtQuantity.enabled = showQuantity;
		}
	}

	public void OnClick()
	{
		if (onClick != null)
		{
			onClick(this);
		}
	}

	public void SetQuantityTextRedIfNotEnough()
	{
		// These are Unity null checks, so a destroyed quantity text counts as null and the method
		// returns.
		if (!(item == null) && !(txtQuantity == null))
		{
			// The colour is reset to white first so that a slot reused for a material the player
			// now has enough of does not stay red.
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

	public void playAnimation()
	{
		materialAnimation.SetActive(value: true);
	}
}
