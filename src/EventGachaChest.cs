/*
 * Shows one hero on a gacha chest. SetHero stores the hero record and redraws straight away: the
 * hero portrait, two light layers and the background, with each layer chosen by the hero's
 * element.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class EventGachaChest : MonoBehaviour
{
    public Image charImage;
    public Image light1;
    public Image light2;
    public Image bg;

    private HeroExcelEntity heroExcel;

    public List<Sprite> light1SpriteList = new List<Sprite>();
    public List<Sprite> light2SpriteList = new List<Sprite>();
    public List<Sprite> bgSpriteList = new List<Sprite>();

    public void SetHero(HeroExcelEntity heroExcel)
    {
        this.heroExcel = heroExcel;
        refreshImage(); 
    }

    private void refreshImage()
    {
        if (charImage != null)
        {
            // ToString("000") zero-pads the id to three digits, so id 7 loads "rheroicon_007".
            charImage.sprite = ImageLoader.LoadHeroIcon ("rheroicon_" + heroExcel.id.ToString("000"));
        }

        if (light1 != null)
        {
            // The element type, cast to int, indexes each sprite list, so every list needs one
            // entry per element value in enum order; any unassigned Image is skipped.
            light1.sprite = light1SpriteList [ (int)heroExcel.elementType ];
        }

        if (light2 != null)
        {
            light2.sprite = light2SpriteList [ (int)heroExcel.elementType ];
        }

        if (bg != null)
        {
            bg.sprite = bgSpriteList [ (int)heroExcel.elementType ];
        }
    }
}
