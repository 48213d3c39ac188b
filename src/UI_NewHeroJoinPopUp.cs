using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hero that joins the player through the campaign: its name and class, and its model's entry
/// ending in the victory pose (called by the model's animation through JoinHeroObj).
/// </summary>
public class UI_NewHeroJoinPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_NewHeroJoinPopUp m_instance;
    public static UI_NewHeroJoinPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewHeroJoinPopUp>();
            }
            return m_instance;
        }
    }

    public Text txtHeroName;
    public Image imgAttribute;
    public Animator heroAnimator;

    public void Show(HeroExcelEntity hero, bool playAnimation)
    {
        txtHeroName.text = hero.getName;
        imgAttribute.sprite = ImageLoader.LoadHeroAttributeIcon(hero.heroType);
        base.Show(playAnimation);
    }

    public void ShowVictoryPose()
    {
        heroAnimator.SetTrigger("Victory");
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
