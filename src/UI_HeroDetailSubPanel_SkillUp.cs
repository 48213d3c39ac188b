/*
 * Builds the hero's skill-upgrade list, tracks unlocked skills that have not yet been announced,
 * and handles raising a skill level and buying skill points. On show, the scroll view is stopped
 * and the grid is reset to its start. RenewData then resolves the hero, refreshes the skill points
 * and creates one item per skill, each keyed by its list position in two index dictionaries. An
 * upgrade click sends a request whose success callback plays an effect and refreshes the items in
 * place. Once the panel is initialized, Update refreshes the point hint and the buy button every
 * frame.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UI_HeroDetailSubPanel_SkillUp : MultiUIPanelBase {
    public ScrollRect ScrollView;

    public GameObject Grid;

    public Button BuySkillPointButton;

    public string SkillPointIsFullContentName;
    public string BuySkillPointContentName;
    public string RequireVIPLevelContentName;

    private HeroDBEntity m_currentHero;

    /// <summary>
    /// Both dictionaries are keyed by an item's position in the list from getAllSkills. Clicks and
    /// tooltips resolve an index through them, so they are rebuilt whenever the grid is.
    /// </summary>
    private Dictionary<int, HeroSkillDBEntity> m_indexToSkillDataDict;
    private Dictionary<int, HeroDetailPanel_SkillUp_SItem> m_indexToSItemDict;

    /// <summary>
    /// Both are keyed by hero id. The first holds skills already recorded as unlocked; the second
    /// holds unlocked skills not yet shown in the new-skill popup. Both persist for the component's
    /// lifetime and are not cleared on refresh.
    /// </summary>
    private Dictionary<int, List<int>> m_heroHasSkillList = new Dictionary<int, List<int>>();
    private Dictionary<int, List<int>> m_heroNewSkillList = new Dictionary<int, List<int>>();

    public override void Initialize() {
        // setScrollViewItem and renewAllSkillData use these dictionaries, so they depend on
        // Initialize having run first.
        m_indexToSkillDataDict = new Dictionary<int, HeroSkillDBEntity>();
        m_indexToSItemDict = new Dictionary<int, HeroDetailPanel_SkillUp_SItem>();
        base.Initialize();
    }

    protected override void OnShow() {
        // Stopping the scroll momentum and zeroing the grid position before the refresh makes the
        // list reopen at its start.
        StopScrollView(ScrollView);
        resetGrid();

        base.OnShow();
        RenewData();
    }

    private void resetGrid() {
        if (Grid == null) {
            return;
        }
        RectTransform rect = Grid.GetComponent<RectTransform>();
        if (rect != null) {
            rect.anchoredPosition3D = Vector3.zero;
        }
    }

    public override void RenewData() {
        base.RenewData();
        timeHintState = SkillTimeHintState.None;
        renewCurrentHero();
        setSkillPointText();
        setScrollViewItem();
    }

    private void renewCurrentHero() {
        UI_HeroDetailPanel.ShowType uiShowType = UI_HeroDetailPanel.Instance.UIShowType;

        if (uiShowType == UI_HeroDetailPanel.ShowType.Display)
        {
            m_currentHero = UI_HeroDetailPanel.Instance.CurrentHero;
        }
        else {
            HeroDBEntity hero = UI_HeroDetailPanel.Instance.CurrentHero;
            int heroID = hero.heroId;
            m_currentHero = DataManager.Instance.GetPlayerData.getOneHero(heroID);
        }
    }

    private void setSkillPointText() {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        // Runs the skill point refresh operation on the player data before the quota is read.
        RefreshSkillPointGOP op_Refresh = new RefreshSkillPointGOP();
        op_Refresh.execute(playerData);
        int quata = playerData.playerDBEntity.skillPointQuota;
    }

    #region ClassifyHeroNewSkillPopUp
    public HeroSkillDBEntity getDisplayNewSkill() {
        List<int> skillList;
        // The last entry in the pending list is the one shown, presented as a level-1 skill.
        if (m_heroNewSkillList.TryGetValue(m_currentHero.heroId, out skillList) && skillList.Count > 0) {
            return new HeroSkillDBEntity() { heroId = m_currentHero.heroId, skillId = skillList[skillList.Count - 1], level = 1 };
        }
        return null;
    }

    public bool hasNewSkills {
        get {
            List<int> skillList;
            if (m_heroNewSkillList.TryGetValue(m_currentHero.heroId, out skillList) && skillList.Count > 0) {
                return true;
            }
            return false;
        }
    }

    public void showNewSkills() {
        List<int> skillList;
        // After the popup opens, the announced skills move to the seen list and the pending list
        // is emptied. A second call then does nothing until a later setScrollViewItem finds more.
        // A pending entry only exists once the seen entry exists, so the indexer here finds it.
        if (m_heroNewSkillList.TryGetValue(m_currentHero.heroId, out skillList) && skillList.Count > 0) {
            UI_HeroGetNewSkillsPopUp.Instance.setNewSkillList(m_currentHero, skillList);
            UI_HeroGetNewSkillsPopUp.Instance.Show(true);

            //更新名單

            m_heroHasSkillList[m_currentHero.heroId].AddRange(skillList);
            m_heroNewSkillList[m_currentHero.heroId] = new List<int>();
        }
    }
    #endregion ClassifyHeroNewSkillPopUp

    public void setScrollViewItem() {
        if (m_currentHero == null || Grid == null) {
            return;
        }
        ClearGrid();

        if (m_indexToSkillDataDict.Count > 0) {
            m_indexToSkillDataDict.Clear();
        }
        if (m_indexToSItemDict.Count > 0) {
            m_indexToSItemDict.Clear();
        }

        List<HeroSkillDBEntity> skillData = m_currentHero.getAllSkills(DataManager.Instance.GetPlayerData);

        #region Classify Hero new skill

        List<int> unlockSkillList = new List<int>();
        foreach (var item in skillData) {
            if (item.excelData.isUnlock(m_currentHero)) {
                unlockSkillList.Add(item.skillId);
            }
        }

        List<int> hasSkillList;
        // On a hero's first visit the unlocked skills are only recorded, so none of them count as
        // new. On later visits, unlocked ids missing from the record become pending: seen {1,2}
        // and unlocked {1,2,3} give pending {3}. An empty difference leaves any earlier pending
        // list unchanged.
        if (m_heroHasSkillList.TryGetValue(m_currentHero.heroId, out hasSkillList)) {
            List<int> newSkillList = unlockSkillList.Except(hasSkillList).ToList();
            if (newSkillList.Count > 0) {
                m_heroNewSkillList[m_currentHero.heroId] = newSkillList;
            }
        } else {
            m_heroHasSkillList[m_currentHero.heroId] = unlockSkillList;
        }
        #endregion Classify Hero new skill

        // Each item's index is its position i, so index i in both dictionaries maps to
        // skillData[i]. If an item fails to load, its index is simply absent.
        for (int i = 0; i < skillData.Count; i++) {
            HeroSkillDBEntity skillDBEntity = skillData[i];
            GameObject skillObj = UI_PrefabLoader.Load(PrefabName.HeroDetailPanel_SkillUp_SItem, Grid, GetType());
            if (skillObj != null) {
                HeroDetailPanel_SkillUp_SItem sItem = skillObj.GetComponent<HeroDetailPanel_SkillUp_SItem>();
                sItem.m_Index = i;
                sItem.SetInformation(m_currentHero,
                    skillDBEntity,
                    skillUpAction);

                if (!m_indexToSkillDataDict.ContainsKey(sItem.m_Index)) {
                    m_indexToSkillDataDict.Add(sItem.m_Index, skillDBEntity);
                }

                if (!m_indexToSItemDict.ContainsKey(sItem.m_Index)) {
                    m_indexToSItemDict.Add(sItem.m_Index, sItem);
                }
            }
        }
    }

    /// <summary>
    /// Finds the pressed item's skill by index and shows a skill tooltip anchored to the item,
    /// passing the left side and the screen center as placements.
    /// </summary>
    private void skill_OnPointerDownAction(GameObject sItemObj, int index) {
        HeroSkillDBEntity skillDB = getSkillData(index);
        if (skillDB != null) {
            RectTransform rectTransform = sItemObj.GetComponent<RectTransform>();
            
            NewToolTipContent_Skill content = NewToolTip.instance.getContent<NewToolTipContent_Skill>();
            content.skill = skillDB;
            NewToolTip.instance.Show(
                rectTransform,
                content,
                new List<ToolTipSide>() {
                    ToolTipSide.Left,
                    ToolTipSide.CenterOfScreen
        });
            
        }
    }

    private HeroSkillDBEntity getSkillData(int index) {
        if (m_indexToSkillDataDict.ContainsKey(index)) {
            return m_indexToSkillDataDict[index];
        }
        return null;
    }

    private HeroDetailPanel_SkillUp_SItem getSkillSItem(int index) {
        if (m_indexToSItemDict.ContainsKey(index)) {
            return m_indexToSItemDict[index];
        }
        return null;
    }

    private void skill_OnPointerUpAction(GameObject sItemObj, int index) {
        NewToolTip.instance.closeAll();
    }

    private HeroDetailPanel_SkillUp_SItem skillTempObject;

    /// <summary>
    /// The clicked item is stored so the success callback can attach the level-up effect to it. A
    /// second click before the callback runs replaces the stored item.
    /// </summary>
    private void skillUpAction(int index, GameObject sItemObj) {
        skillTempObject = sItemObj.GetComponent<HeroDetailPanel_SkillUp_SItem>();
        HeroSkillDBEntity skill = getSkillData(index);
        int heroId = m_currentHero.heroId;
        int skillId = skill.skillId;
        RaiseSkillLevel_ClientRequest request = new RaiseSkillLevel_ClientRequest(heroId, skillId);
        request.DoGop_AndSendRequest(skillUpSuccessAction);
    }

    private void skillUpSuccessAction() {
        GameObject go = UI_PrefabLoader.Load(PrefabName.HeroLevelUpAnimator, skillTempObject.skillBack.gameObject, GetType());
        go.SetActive(true);

        // The hero is reloaded so the refreshed items read the new skill levels. The other detail
        // subpanels are then updated through RenewDataCustom, and the hero is read again.
        renewCurrentHero();
        renewAllSkillData();
        UI_HeroDetailPanel.Instance.RenewDataCustom(true, true, true, false, true, false);
        renewCurrentHero();
        setSkillPointText();
    }

    /// <summary>
    /// Refreshes the existing items in place instead of recreating them. The n-th item enumerated
    /// from m_indexToSItemDict receives skillData[n]. Items beyond the new list's length keep their
    /// old data.
    /// </summary>
    public void renewAllSkillData() {
        if (m_currentHero == null) {
            return;
        }

        if (m_indexToSkillDataDict.Count > 0) {
            m_indexToSkillDataDict.Clear();
        }

        List<HeroSkillDBEntity> skillData = m_currentHero.getAllSkills(DataManager.Instance.GetPlayerData);

        int indexOffset = 0;
        foreach (var item in m_indexToSItemDict) {
            if (indexOffset < skillData.Count) {
                HeroSkillDBEntity skillDBEntity = skillData[indexOffset];
                HeroDetailPanel_SkillUp_SItem sItem = item.Value;
                sItem.SetInformation(m_currentHero,
                    skillDBEntity,
                    skillUpAction);

                if (!m_indexToSkillDataDict.ContainsKey(sItem.m_Index)) {
                    m_indexToSkillDataDict.Add(sItem.m_Index, skillDBEntity);
                }
            }
            indexOffset++;
        }
    }

    public void ClearGrid() {
        if (Grid == null) {
            return;
        }
        DestroyAllChildGameObject(Grid);
    }

    #region updateSkillRemainPointText

    /// <summary>
    /// The state is None after a refresh until the next Update, FullPoint when the wait for the
    /// next point is zero, and CoolDown otherwise.
    /// </summary>
    public enum SkillTimeHintState {
        None,
        FullPoint,
        CoolDown,
    }

    private SkillTimeHintState timeHintState = SkillTimeHintState.None;

    private void updateSkillRemainPointText() {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        TimeSpan coolDownSeconds = playerData.playerDBEntity.getNextSkillPointSeconds(playerData);

        // Only an exact zero counts as full. A negative wait still sets CoolDown, but it produces
        // an empty hint below.
        if (coolDownSeconds == TimeSpan.Zero) {
            timeHintState = SkillTimeHintState.FullPoint;
        }
        else {
            timeHintState = SkillTimeHintState.CoolDown;
        }

        string contentText = string.Empty;
        switch (timeHintState) {
            case SkillTimeHintState.None:
                break;
            case SkillTimeHintState.FullPoint:
                contentText = PanelContentExcelManager.GetContentText(SkillPointIsFullContentName);
                break;
            case SkillTimeHintState.CoolDown:
                if (coolDownSeconds >= TimeSpan.Zero) {
                    // The remaining time is formatted as mm:ss and wrapped in parentheses.
                    string time = TimeStringConvertor.TimeSpanToFormat_mm_ss(coolDownSeconds);
                    contentText = "(" + time + ")";
                }
                else {
                    contentText = string.Empty;
                }
                break;
        }
        setSkillPointText();

        checkIfShowBuySkillPointButton();
        setSkillPointTimeHintText(contentText);
    }

    private void checkIfShowBuySkillPointButton() {
        if (BuySkillPointButton == null) {
            return;
        }

        PlayerData playerData = DataManager.Instance.GetPlayerData;
        int quota = playerData.playerDBEntity.skillPointQuota;
        // The buy button is visible only when the quota is zero or below, that is, when no skill
        // points remain.
        BuySkillPointButton.gameObject.SetActive(quota <= 0);
    }

    private void setSkillPointTimeHintText(string contentText) {
    }
    #endregion updateSkillRemainPointText

    public void BuySkillPointButton_OnClick() {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        int vipLevel = playerData.playerDBEntity.VIPLevelData.level;
        // At VIP level 2 or higher, the confirmation shows the next price followed by the cost
        // item's name, so a cost of 50 gives "50" plus the name. Below level 2, a VIP popup names
        // 2 as the required level.
        if (vipLevel >= 2) {
            int cost = playerData.playerDBEntity.getNextBuySkillPointPrice();
            ItemExcelEntity costItem = playerData.playerDBEntity.getBuySkillCostItem();
            // If the cost item cannot be found, no popup appears.
            if (costItem != null) {
                string contentCustom = cost.ToString() + costItem.getName;

                UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,
                    buySkillPointConfirmAction,
                    buySkillPointCancelAction,
                    BuySkillPointContentName,
                    contentCustom);
            }
        }
        else {
            int requireVipLevel = 2;
            UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.VIP,
                vipLevelDeficiencyConfirmAction,
                vipLevelDeficiencyCancelAction,
                RequireVIPLevelContentName,
                requireVipLevel.ToString());
        }
    }

    /// <summary>
    /// The popup closes right after the purchase request is sent. The button and the hint catch up
    /// through Update on later frames.
    /// </summary>
    private void buySkillPointConfirmAction() {
        BuyHeroSkill_ClientRequest request = new BuyHeroSkill_ClientRequest();
        request.DoGop_SendRequest();
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    private void buySkillPointCancelAction() {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    private void vipLevelDeficiencyConfirmAction() {
        UI_YesOrNoPopUp.Instance.Hide(true);
        // Closes the prompt and opens the payment popup on its VIP page.
        UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.VIP, PaymentType.CashToDiamond);
    }

    private void vipLevelDeficiencyCancelAction() {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    private void Update() {
        // m_isInitialized is inherited. Once it is set, each frame reruns the skill point refresh
        // and toggles the buy button.
        if (m_isInitialized) {
            updateSkillRemainPointText();
        }
    }
}
