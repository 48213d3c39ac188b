/*
 * Shows one reward as an ItemObject with its quantity as text; SetParameter can be called again to
 * show a different item.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class RewardItem : MonoBehaviour {
    private bool isInit;
    public ItemObject itemObj;
    public Text Amount;

    public void SetParameter(ItemDBEntity item) {
        if (!isInit) {
            
            isInit = true;
        }
        itemObj.setItem(item);
        Amount.text = item.quantity.ToString();
    }
}
