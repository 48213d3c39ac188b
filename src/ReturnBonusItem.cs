/*
 * Shows the return bonus an item gives when used. It looks up the used item and builds a bonus
 * item record that starts at the used quantity. That quantity goes through multiplyRatio with the
 * bonus ratio times 100, and the result is displayed with the bonus item's icon.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;

//single item show

public class ReturnBonusItem : MonoBehaviour {

    public Text content;    
    public Image Pic;
    
    public void setReturnBonusData(int useItemId , int useQuantity )
    {
        ItemExcelEntity itemData = DataWithIDManager<ItemExcelEntity , int>.Instance.GetDataByID( useItemId );
        // An item with no record, or with no return bonus, hides the row.
        if(itemData == null || itemData.returnBonus == null)
        {
            this.gameObject.SetActive(false);
            return;
        }
        this.gameObject.SetActive(true);

        ItemDBEntity itemNew = new ItemDBEntity();
        itemNew.itemId = itemData.returnBonus.itemId;
        itemNew.quantity = useQuantity;
        itemNew.multiplyRatio( itemData.returnBonus.ratio * 100f );

        content.text = string.Format(PanelContentExcelManager.GetContentText("ReturnBonusItem_labelText"),itemNew.quantity);
        Pic.sprite = ImageLoader.LoadItemPic( itemNew.excelData.itemPic );
    }
    
}
