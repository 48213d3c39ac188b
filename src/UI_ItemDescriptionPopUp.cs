/*
 * Fills a pop-up with one item's picture, name and description and the number the player holds,
 * then shows it. The number comes from the player data at the moment Show runs, not from the
 * entity passed in.
 */
using Dorvimex.Game.Entity;
using UnityEngine.UI;

/// <summary>
/// An item's picture, name, attributes and how many the player has.
/// </summary>
public class UI_ItemDescriptionPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_ItemDescriptionPopUp m_instance;
    public static UI_ItemDescriptionPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ItemDescriptionPopUp>();
            }
            return m_instance;
        }
    }

    public ItemObject itemObject;
    public Text txtName;
    public Text txtDescription;
    public Text txtOwned;

    public void Show(ItemDBEntity item)
    {
        itemObject.setItem(item);
        itemObject.setDisplayParameter(true, true, true, false);
        txtName.text = item.excelData.getName;
        txtDescription.text = item.getDisplayString;
        // The lookup is by itemId, so the total the player holds of that id is shown, whichever
        // entity was passed.
        txtOwned.text = DataManager.Instance.GetPlayerData.getItemQuantity(item.itemId).ToString();
        base.Show(true);
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
}
