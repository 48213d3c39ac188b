/*
 * Shows the current hero's rank and, when the rank table has an entry for the next rank, the next
 * rank number. RenewData runs on every show and reads the hero from UI_HeroDetailPanel.Instance.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class UI_HeroDetailSubPanel_EquipPreview : MultiUIPanelBase {

    public Text NowRank;
    public Text NextRank;

    public override void Initialize() {
        base.Initialize();
    }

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
        if (NowRank != null || NowRank != null) {
            NowRank.text = hero.rank.ToString();
        }

        // For a hero at rank 4 this looks up rank 5 for the same hero id. When the lookup returns
        // null, NextRank keeps whatever text it had before.
        int nextRank = hero.rank + 1;
        HeroRankExcelEntity nextHeroRank = HeroRankExcelManager.Instance.getHeroRankEntity(hero.heroId, nextRank);
        if (nextHeroRank != null) {
            if (NextRank != null || NextRank != null) {
                NextRank.text = nextRank.ToString();
            }
            HeroDBEntity nextHero = new HeroDBEntity();
            nextHero.heroId = hero.heroId;
            nextHero.rank = nextRank;
        }
    }

    private void EquipAction() {
    }

    #region Unity原生函式
    private void Awake() {
    }

    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }
    #endregion Unity原生函式
}
