/*
 * Draws one equipment slot on the hero info page and forwards its click. setParameter loads the
 * item's picture, background and rank frame. It then asks UI_Utility.checkEquipIconStatus for
 * three flags, which decide between a normal icon and a greyed icon with a green or yellow plus
 * mark.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class SingleEquipment : MonoBehaviour {

    public ItemObject itemObj;
    public Image plusImage;
    public Text plusText;

    public HeroDBEntity hero;
    public int equipPos;

    public Color colorGreen;
    public Color colorYellow;

    private Action<SingleEquipment> onClickCallback;

    public enum EquipStatus
    {
        Equip,
        GreenPlus,
        YellowPlus,
        NoMaterial
    }

    /// <summary>
    /// Routes the item object's click to onClick and starts with both plus marks hidden.
    /// </summary>
    public void init(Action<SingleEquipment> onClickCallback)
    {
        this.onClickCallback = onClickCallback;
        itemObj.setCallback(onClick);
        plusImage.gameObject.SetActive(false);
        plusText.gameObject.SetActive(false);
    }

    public void setParameter(HeroDBEntity hero, ItemDBEntity item, int equipPos)
    {
        this.hero = hero;
        this.equipPos = equipPos;
        itemObj.item = item;
        itemObj.imgItemPic.sprite = ImageLoader.LoadEquipPic(item.excelData.itemPic);
        itemObj.imgItemBack.sprite = ImageLoader.LoadEquipFrame(item.excelData.itmeBackPic);
        itemObj.imgItemFrame.sprite = ImageLoader.LoadEquipFrame(item.excelData.rankExcelEntity.rankPic);

        // The marks are cleared first so that a slot reused for another hero does not keep an
        // earlier mark.
        plusImage.gameObject.SetActive(false);
        plusText.gameObject.SetActive(false);

        bool IsIconNonGrey;
        bool AbleToEquip;
        bool IsIconGrey;
        UI_Utility.checkEquipIconStatus(hero, equipPos, out IsIconNonGrey, out AbleToEquip, out IsIconGrey);

        // Cases: IsIconNonGrey gives the normal material and no mark. Otherwise the icon is
        // greyed; when IsIconGrey is set, AbleToEquip picks either the green "able to equip" mark
        // or the yellow "level not enough" mark. With neither flag set, the icon is greyed and
        // shows no mark.
        MaterialName itemMaterial = MaterialName.GreyScaleMat_GreyScale;
        if (IsIconNonGrey ==true)
        {
            itemMaterial = MaterialName.GreyScaleMat_Normal;
        }
        else
        {
            itemMaterial = MaterialName.GreyScaleMat_GreyScale;
            if (IsIconGrey == true)
            {
                if (AbleToEquip == true)
                {
                    plusImage.gameObject.SetActive(true);
                    plusImage.sprite = ImageLoader.LoadEquipPic("greenPlus");

                    plusText.gameObject.SetActive(true);
                    plusText.text = PanelContentExcelManager.GetContentText("Hero_Equip_AbleToEquip");
                    plusText.color = colorGreen;
                }
                else
                {
                    plusImage.gameObject.SetActive(true);
                    plusImage.sprite = ImageLoader.LoadEquipPic("yellowPlus");

                    plusText.gameObject.SetActive(true);
                    plusText.text = PanelContentExcelManager.GetContentText("Hero_Equip_LevelNotEnough");
                    plusText.color = colorYellow;
                }
            }
        }
        UI_Utility.ChangeImageMaterial(itemObj.imgItemPic, itemMaterial);
    }

    public void closePlusMark()
    {
        plusImage.gameObject.SetActive(false);
        plusText.gameObject.SetActive(false);
    }

    public void setEquipAnimation()
    {
        // Loads the effect as a child of this slot under this type, then plays it through its
        // Animator's "Show" trigger.
        GameObject effect = UI_PrefabLoader.Load(PrefabName.GetEquippedEffect, this.gameObject, this.GetType());
        effect.GetComponent<Animator>().SetTrigger("Show");
    }

    private void onClick(ItemObject obj)
    {
        if (onClickCallback != null)
        {
            onClickCallback(this);
        }
    }
}
