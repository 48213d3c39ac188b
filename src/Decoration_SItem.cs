using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One decoration of the decoration pop-up: its picture, greyed while locked, marked while in use;
/// a click hands it to the pop-up.
/// </summary>
public class Decoration_SItem : MonoBehaviour
{
    public Image imgPicture;
    public GameObject selectedMark;

    public DecorationDBEntity decoration;
    private Action<Decoration_SItem> m_onClick;

    public void setData(DecorationDBEntity decoration, bool isSelected, Action<Decoration_SItem> onClick)
    {
        this.decoration = decoration;
        m_onClick = onClick;
        imgPicture.sprite = ImageLoader.LoadOtherPic(decoration.excelData.picName);
        UI_Utility.ChangeImageMaterial(imgPicture, decoration.decorationUnlock == DecorationUnlockType.NotUnlock ? MaterialName.GreyScaleMat_GreyScale : MaterialName.GreyScaleMat_Normal);
        selectedMark.SetActive(isSelected);
    }

    public void onClick()
    {
        if (m_onClick != null)
        {
            m_onClick(this);
        }
    }
}
