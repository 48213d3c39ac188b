/*
 * A scroll-list entry for one campaign chapter. Assigning chapter runs a CheckCampaignChapterGOP
 * against the player data, then fills the picture, title and description. The mask is hidden when
 * the check succeeds or only reports no remaining quota. The item grid is rebuilt with one
 * ItemObject per display item that exists in item data. Clicking the entry passes it to
 * onClickCallback.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using System;

public class SpecialChapterPanel_SItem : ScrollViewSingleItem {

    public Image imgChapterPic;
    public Text txtTitle;
    public Text txtDesc;

    public Image imgMask;
    public GridLayoutGroup grid;

    public Action< SpecialChapterPanel_SItem > onClickCallback;

    private CampaignChapterExcelEntity m_chapter;
	public CampaignChapterExcelEntity chapter{
		get{ return m_chapter;}
		// The setter performs the full refresh rather than only storing the value.
		set{ SetParameter (value);}
	}

    /// <summary>
    /// Kept public so callers can read the check result after SetParameter.
    /// </summary>
    public CheckCampaignChapterGOP gop;
    public void SetParameter(CampaignChapterExcelEntity _chapter)
    {
        m_chapter = _chapter;

        gop = new CheckCampaignChapterGOP(m_chapter.ID);
        gop.execute(DataManager.Instance.GetPlayerData);

        imgChapterPic.sprite = ImageLoader.LoadOtherPic(m_chapter.picture);
        txtTitle.text = m_chapter.getName;
        txtDesc.text = m_chapter.getDescription;

        //set image
        if ( gop.result.IsGeneralSuccsess() )
        {
            imgMask.gameObject.SetActive( false );
        }
        else if ( gop.result == GameOPResultCode.ThisChapterHasNoQuotaToPlayable)
        {
            imgMask.gameObject.SetActive(false);
        }
        else
        {
            imgMask.gameObject.SetActive(true);
        }


        // Clearing first keeps repeated assignments from stacking icons.
        MultiUIPanelBase.DestroyAllChildGameObject(grid.gameObject);

        foreach ( var itemId in m_chapter.displayItems )
        {
            var itemExcelEntity = DataWithIDManager< ItemExcelEntity , int>.Instance.GetDataByID(itemId);
            // IDs with no item data are skipped silently.
            if ( itemExcelEntity != null )
            {
                var item = UI_PrefabLoader.Load(PrefabName.ItemObject, grid.gameObject, GetType());
                var itemObject = item.GetComponent<ItemObject>();
                // The entity is built from the item id, with the other constructor values zero.
                itemObject.setItem( new ItemDBEntity( itemExcelEntity.id ,0 , 0f));
                itemObject.setDisplayParameter( true , true , true , false);
            }
        }

    }

    public void OnClick_WholeButton()
    {
        if ( onClickCallback != null )
        {
            onClickCallback(this);
        }
    }

    void Awake()
    {

    }

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
