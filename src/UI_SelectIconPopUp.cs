/*
 * Presents a grid of selectable icons built from a caller's table of icon entries. Functions the
 * caller provides turn picture and frame names into sprites. Show stores the table, the sprite
 * loaders and the selection callback, then opens the panel and rebuilds the grid. Clicking an icon
 * forwards its entry to the callback without closing the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_SelectIconPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// Maps a picture or frame name to a sprite. A null result for a front picture leaves that
    /// entry out of the grid.
    /// </summary>
    public delegate Sprite SpriteDelegate(string str);

    private static UI_SelectIconPopUp m_instance = null;
    public static UI_SelectIconPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SelectIconPopUp>();
            }
            return m_instance;
        }
    }

    public GridLayoutGroup grid;
    public Text txtTitle;

    Action<IconStruct> callbackFunc;
    Dictionary<string, IconStruct> imageTable;
    SpriteDelegate loadPicFunc;
    SpriteDelegate loadFrameFunc;

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public void Show(Action<IconStruct> callbackFunc, Dictionary<string, IconStruct> imageTable, SpriteDelegate loadPicFunc, SpriteDelegate loadFrameFunc)
    {
        this.callbackFunc = callbackFunc;
        this.imageTable = imageTable;
        this.loadPicFunc = loadPicFunc;
        this.loadFrameFunc = loadFrameFunc;

        Show();

        RenewImageArea();
    }

    public void setTitle(string str)
    {
        txtTitle.text = str;
    }


    public void RenewImageArea()
    {
        // Removes items from any earlier show so entries are not duplicated.
        DestroyAllChildGameObject(grid.gameObject);
        foreach (var kvp in imageTable)
        {
            // Skips entries whose front picture cannot be loaded, so the grid can hold fewer items
            // than imageTable.
            if (loadPicFunc(kvp.Value.frontPicName) == null)
            {
                continue;
            }

            GameObject item = UI_PrefabLoader.Load(PrefabName.SelectGuildIconItem, grid.gameObject, GetType());
            IconPrefab iconScript = item.GetComponent<IconPrefab>();
            iconScript.init(kvp.Value, onClickCallback);

            if (loadPicFunc != null)
            {
                iconScript.icon.sprite = loadPicFunc(kvp.Value.frontPicName);
            }
            // Without a frame loader, the frame image is hidden on every item.
            if (loadFrameFunc != null)
            {
                iconScript.frame.gameObject.SetActive(true);
                iconScript.frame.sprite = loadFrameFunc(kvp.Value.frontFrameName);
            }
            else
            {
                iconScript.frame.gameObject.SetActive(false);
            }
        }
    }

    private void onClickCallback(IconStruct stru)
    {
        // With a null callback, clicks do nothing.
        if (callbackFunc != null)
        {
            callbackFunc(stru);
        }
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }
}
