/*
 * A stage entry in a scrolling map list. Callers set its picture and star fill, an optional tag
 * ItemObject, and a clickable flag that is mirrored onto the entry's Button. They can also tint
 * the picture while keeping its own alpha, or swap in alternate icons for unplayable, next or
 * opened-chest stages. Optional references such as Star, starBackground, tagObj and the Button are
 * null-checked where used.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;

public class StageItem : ScrollViewSingleItem
{
    public Image ItemPic;
    public Image Star;
    public GameObject starBackground;
    public GameObject tagObj;

    bool m_isClickable = true;
    public bool IsClickable
    { get { return m_isClickable; } }

    /// <summary>
    /// Looked up on each access and may be null when no Button is attached.
    /// </summary>
    public Button StageItemButton { get { return this.GetComponent<Button>(); } }

    public void SetInformation(Sprite _itemPic, float _starFillAmount)
	{
		ItemPic.sprite = _itemPic;

        if (Star != null)
        {
            Star.fillAmount = _starFillAmount;
        }

    }

    public void SetTagItem(ItemDBEntity item)
    {
        if ( tagObj != null )
        {
            if (item != null)
            {
                tagObj.SetActive(true);
                // The loaded ItemObject is pinned to the tag's bottom-left corner at 80% scale.
                var itemObject = UI_PrefabLoader.Load(PrefabName.ItemObject, tagObj, GetType()).GetComponent<ItemObject>();
                itemObject.setItem(item);
                itemObject.setDisplayParameter(true, true, true, (item.excelData.itemType != ItemType.FullHero) ); //陣容頭像不能鎖
                itemObject.transform.localScale = Vector3.one * 0.8f;
                itemObject.GetComponent<RectTransform>().anchorMin = Vector2.zero;
                itemObject.GetComponent<RectTransform>().anchorMax = Vector2.zero;
                itemObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            }
            else
            {
                tagObj.SetActive(false);

            }
        }

    }

    public void SetStarFillAmount(float fillAmount , StageProgressState state)
    {
        if (Star != null)
        {
            Star.fillAmount = fillAmount;
            // An empty star hides its background unless the stage is the newest one, which keeps
            // the background showing.
            if (fillAmount == 0 && starBackground != null && state != StageProgressState.Newest)
            {
                starBackground.SetActive(false);
            }
            else if (fillAmount != 0 && starBackground != null && starBackground.activeSelf == false)
            {
                starBackground.SetActive(true);
            }
        }
    }

    public void SetClickable(bool isClickable)
    {
        m_isClickable = isClickable;
        if (isClickable == true)
        {
            if (StageItemButton != null)
            {
                StageItemButton.enabled = true;
            }
        }
        else
        {
            if (StageItemButton != null)
            {
                StageItemButton.enabled = false;
            }
        }
    }

    public void SetItemPictureColor(Color color)
    {
        if(ItemPic == null)
        {
            return;
        }
        // Only RGB is taken from the argument, so any fade on the picture survives tinting.
        ItemPic.color = new Color(color.r, color.g, color.b, ItemPic.color.a);
    }

    public void setUnPlayablePic( string icon )
    {
        // Only the Map_IconS icon has an alternate; other icons leave the picture unchanged.
        if ( icon == "Map_IconS")
        {
            ItemPic.sprite = ImageLoader.LoadStagePic("Map_IconS03");
        }
    }

    public void setNextStagePic(string icon)
    {
        if ( icon == "Map_IconS")
        {
            ItemPic.sprite = ImageLoader.LoadStagePic("Map_IconS02");
        }
    }
    public void setOpenChest(string name)
    {
        ItemPic.sprite = ImageLoader.LoadStagePic(name);
    }
}
