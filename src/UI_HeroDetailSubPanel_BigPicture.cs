/*
 * Fills the hero detail big-picture area with the current hero's attribute icon, star bar and
 * name. OnShow calls RenewData, which reads the shared current hero from
 * UI_HeroDetailPanel.Instance and passes it to SetInformation. Awake and OnDestroy keep the static
 * Instance pointing at the live component.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_HeroDetailSubPanel_BigPicture : MultiUIPanelBase {

    public Image HeroPicture;
    public Image HeroFrame;
    public Image AttributeTypeIcon;
    public Image Star;
    public Text Name;

    protected override void OnShow() {
        base.OnShow();
        RenewData();
    }

    public override void RenewData() {
        base.RenewData();
        HeroDBEntity hero = UI_HeroDetailPanel.Instance.CurrentHero;
        SetInformation(hero);
    }

    public void SetInformation(HeroDBEntity hero) {
        if (hero == null) {
            return;
        }
        AttributeType attributeType = hero.heroExcelEntity.heroType;
        if (AttributeTypeIcon != null) {
            // If the icon sprite can't be loaded, the previous icon stays in place rather than
            // being blanked.
            Sprite sprite = ImageLoader.LoadHeroAttributeIcon(attributeType);
            if (sprite != null) {
                AttributeTypeIcon.sprite = sprite;
            }
        }
        if (Star != null) {
            // The star image fills 0.2 per star, so 3 stars give a fillAmount of 0.6 and 5 stars
            // fill it completely.
            Star.fillAmount = 0.2f * hero.star;
        }
        if (Name != null) {
            Name.text = hero.heroExcelEntity.getName;
        }
    }

    #region Unity原生函式
    private static UI_HeroDetailSubPanel_BigPicture m_instance;
    public static UI_HeroDetailSubPanel_BigPicture Instance {
        get {
            return m_instance;
        }
    }

    private void Awake() {
        m_instance = this;
    }

    private void OnDestroy() {
        m_instance = null;
    }

    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }
    #endregion Unity原生函式
}
