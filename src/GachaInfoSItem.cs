/*
 * Fills one gacha info row with an item's name and icon, showing its chance with three decimals
 * only when asked, so 0.0125 reads 1.250%.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class GachaInfoSItem : MonoBehaviour
{

    public Text nameText;
    public Text chanceText;
    public GameObject chanceParent;

    public void init(ItemDBEntity item, bool isDisplayChance = false, float chance = 0f)
    {
        nameText.text = item.excelData.getName;

        gameObject.GetComponent<ItemObject>().setItem(item);
        // The fourth flag is on only when chance is shown and the item is not a FullHero.
        gameObject.GetComponent<ItemObject>().setDisplayParameter(true, true, true, isDisplayChance &&( item.excelData.itemType != ItemType.FullHero));
        
        if (!isDisplayChance)
        {
            chanceParent.SetActive(false);
        }
        else
        { 
            chanceText.text = (chance * 100f).ToString("F3") + "%";            
            chanceParent.SetActive(true);
        }
    }

}
