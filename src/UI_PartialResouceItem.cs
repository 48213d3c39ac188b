/*
 * Shows one resource with its current quantity and a plus button. Assigning item redraws the slot
 * right away through renew. The plus button is shown only for gold, diamond and sigil gold, and
 * onClick opens the matching purchase popup for those three.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_PartialResouceItem : MonoBehaviour {
    private ItemDBEntity _item;
    public ItemObject itemObject;
    public Text imgItemQuantity;
    public Button btnPlusItem;
    /// <summary>
    /// Makes init run once, on the first renew rather than in a Unity callback.
    /// </summary>
    public bool isInit = false;

    public ItemDBEntity item
    {
        get{
            return _item;
        }
        set{
            _item = value;
            // Any assignment, including the same or a null item, redraws the slot.
            renew();
        }
    }

    public void init(){
    }

    public void renew(){
        if(isInit == false){
            isInit = true;
            init();
        }
        // The item object gets the value even when it is null, before the null case is handled
        // here.
        itemObject.setItem(item);
        if(item == null){
            // With no item the quantity shows "-" and the plus button is hidden.
            imgItemQuantity.text = "-";
            btnPlusItem.gameObject.SetActive(false);
        }else{
            imgItemQuantity.text = item.quantity.ToString();
            if( item.itemId == GameDefinitions.Instance.ITEM_GOLD_ID
                || item.itemId == GameDefinitions.Instance.ITEM_DIAMOND_ID
                || item.itemId == GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID
                ){
                btnPlusItem.gameObject.SetActive(true);
            }
            else{
                btnPlusItem.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Gold opens the Midas hand popup. Diamond and sigil gold open the payment popup's on-sale
    /// page with their own payment type. Any other item, or no item, hides the button instead.
    /// </summary>
    public void onClick()
    {
        if(item == null){
            btnPlusItem.gameObject.SetActive(false);
            
        }else{
            if(item.itemId == GameDefinitions.Instance.ITEM_GOLD_ID)
            {
                UI_MidasHandPopUp.Instance.Show(true);
            }
            else if(item.itemId == GameDefinitions.Instance.ITEM_DIAMOND_ID)
            {
                UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.OnSale,PaymentType.CashToDiamond);
            }
            else if (item.itemId == GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID)
            {
                UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.OnSale,PaymentType.CashToSigilGold);
            }
            else{
                btnPlusItem.gameObject.SetActive(false);
            }
        }
    }

}
