using System;
using Dorvimex.Game.Entity;
using UnityEngine.UI;

/// <summary>
/// A hero joining the player, shown big with its name, class and stars; closing it runs the
/// caller's action, which shows the next new hero or ends the reveal.
/// </summary>
public class UI_HeroBigPicturePopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_HeroBigPicturePopUp m_instance;
    public static UI_HeroBigPicturePopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroBigPicturePopUp>();
            }
            return m_instance;
        }
    }

    public Image HeroPicture;
    public Image AttributeTypeIcon;
    public Image Star;
    public Text Name;

    private Action m_onClose;

    public void Show(HeroDBEntity hero, Action onClose)
    {
        m_onClose = onClose;
        HeroPicture.sprite = ImageLoader.LoadHeroIcon("rheroicon_" + hero.heroId.ToString("000"));
        AttributeTypeIcon.sprite = ImageLoader.LoadHeroAttributeIcon(hero.heroExcelEntity.heroType);
        Star.fillAmount = 0.2f * hero.star;
        Name.text = hero.heroExcelEntity.getName;
        base.Show(true);
    }

    public void BlackBackground_OnClick()
    {
        if (m_onClose != null)
        {
            m_onClose();
        }
        else
        {
            Hide(true);
        }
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
