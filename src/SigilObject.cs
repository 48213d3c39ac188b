/*
 * Sigil icon widget. Assigning item, directly or through setItem, calls renew, which loads the
 * background, position, sigil, star and frame sprites from the item's excel rows, shows the equip
 * marker, and shows the rank as "+n". setItem also resets the selecting frame and mask to hidden.
 * OnClick and the pointer down and up handlers forward to callbacks set by setCallback.
 * replaceByPrefab swaps an instance for a fresh prefab copy in the same place, carrying over item,
 * callbacks, showEquip and name.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SigilObject : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public Image imgBack;
    //背景

    public Image imgPosition;
    //部位

    public Image imgSigil;
    //印

    public Image imgStar;
    //星

    public Image imgFrame;
    //最外框

    public Image imgSelecting;
    //取代 selecting

    public Image imgSelectingMask;
    //取代 selecting mask

    public Text rankText;
    //Rank text

    public GameObject equipText;
    //已使用


    private SigilDBEntity _item;

    /// <summary>
    /// The setter redraws at once, so every assignment refreshes the sprites.
    /// </summary>
    public SigilDBEntity item
    {
        get { return _item; }
        set
        {
            _item = value;
            renew();
        }
    }

    public void setItem(SigilDBEntity item) {
        this.item = item;

        //init mask and selecting
        if (imgSelecting != null) {
            imgSelecting.sprite = ImageLoader.LoadSigilPic("selecting_frame");
            imgSelecting.gameObject.SetActive(false);
        }
        if (imgSelectingMask != null) {
            imgSelectingMask.sprite = ImageLoader.LoadSigilPic("selecting_mask");
            imgSelectingMask.gameObject.SetActive(false);
        }
    }

    public void OnClick() {
        if (onClick != null) {
            onClick(this);
        }
    }
    
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (onPointerDown != null)
        {
            onPointerDown(this);
        }
    }
    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if (onPointerUp != null)
        {
            onPointerUp(this);
        }
    }


    private System.Action<SigilObject> onClick;
    private System.Action<SigilObject> onPointerDown;
    private System.Action<SigilObject> onPointerUp;



    /// <summary>
    /// Each call replaces all three callbacks and omitted ones become null; e.g. RewardSigil_SItem
    /// passes null for onClick.
    /// </summary>
    public void setCallback(System.Action<SigilObject> onClick = null, System.Action<SigilObject> onPointerDown = null, System.Action<SigilObject> onPointerUp = null)
    {
        this.onClick = onClick;
        this.onPointerDown = onPointerDown;
        this.onPointerUp = onPointerUp;
    }

    /// <summary>
    /// Read by renew, so set it before assigning item for it to affect the equip marker.
    /// </summary>
    public bool showEquip = true;
    /// <summary>
    /// 根據 item 更新 icon
    /// </summary>
    public void renew() {
        // A null item blanks four sprites, the equip marker and the rank text; the frame sprite is
        // left as it was.
        if (item == null) {

            imgBack.sprite = null;
            imgPosition.sprite = null;
            imgSigil.sprite = null;
            imgStar.sprite = null;
            equipText.gameObject.SetActive(false);
            rankText.text = string.Empty;

            return;
        }

        if (imgBack != null) {
            imgBack.sprite = ImageLoader.LoadSigilPic(item.rarityExcel.bgPicName);
        }
        if (imgPosition != null) {
            imgPosition.sprite = ImageLoader.LoadSigilPic(item.positionExcel.positionPic);
        }
        if (imgSigil != null) {
            imgSigil.sprite = ImageLoader.LoadSigilPic(item.categoryExcel.sigilPic);
        }
        if (imgStar != null) {
            imgStar.sprite = ImageLoader.LoadSigilPic(item.starExcel.starPic);
        }
        if (equipText != null) {
            // The marker shows only when showEquip is true and heroKey is not null.
            equipText.gameObject.SetActive(showEquip && item.heroKey != null);
        }
        if (rankText != null) {
            // A rank of 0 or below shows no text; rank 3 shows "+3".
            rankText.text = item.rank <= 0 ? string.Empty : "+" + item.rank;
        }
        if (imgFrame != null) {
            imgFrame.sprite = ImageLoader.LoadSigilPic(item.rarityExcel.framePicName);
        }
    }

    /// <summary>
    /// 替換物件 prefab，方法是先將整個 copy，取得原先位置与大小，並正確傳遞，取代 item origin（自身era傳入的），再 DestroyImmedietly。
    /// </summary>
    public static SigilObject replaceByPrefab(SigilObject itemObj) {
        // Null input returns null without loading the prefab.
        if (itemObj == null) return null;

        GameObject copy = (GameObject)Object.Instantiate(Resources.Load(@"PrefabLoader/SigilObject"));
        SigilObject b = copy.GetComponent<SigilObject>();
        
        // The copy is centre-anchored, then placed under the same parent at the same sibling
        // index, scale and local position as the original.
        b.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        b.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        b.transform.SetParent(itemObj.transform.parent);
        b.transform.SetSiblingIndex(itemObj.transform.GetSiblingIndex());
        b.transform.localScale = itemObj.transform.localScale;
        b.transform.localPosition = itemObj.transform.localPosition;

        ////other
        b.showEquip = itemObj.showEquip;

        ////support
        b.setItem(itemObj.item);
        // Reads the original's private callback fields, which this static method can do because it
        // belongs to the same class.
        b.setCallback(itemObj.onClick, itemObj.onPointerDown, itemObj.onPointerUp);

        ////delete 
        b.name = itemObj.name;
        // The original is destroyed immediately, so callers must switch their reference to the
        // returned object.
        DestroyImmediate(itemObj.gameObject);

        return b;

    }
}
