/*
 * Displays one sigil's stats, its category and the hero it is attached to, plus the equip,
 * rank-up, disassemble and sell panels that apply to it. It sends the matching server request when
 * a panel's button is pressed. Show stores the sigil and an optional viewing hero, then calls
 * RefreshData, which rebuilds each area from the current player data; Hide clears both references.
 * Server responses come back through private handlers that pass them to the callbacks given in
 * SetCallback. For rank-up, the callback runs only after the result popup's animation ends.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UI_SigilDetailArea : MonoBehaviour
{
    /// <summary>
    /// view
    /// </summary>
    public SigilObject sigilObject;
    public Text sigilNameText;
    public Text sigilMainTypeText;
    public Text sigilPrefixText;
    public Text sigilSubTypeText;
    public Text sigilCatText;
    public GameObject heroArea;
    public Image heroImage;
    public GameObject equipArea;
    public GameObject rankUpArea;
    public GameObject disassembleArea;
    public GameObject sellArea;
    public Text rankUpPriceText;
    public Text disassemblePriceText;
    public Text sellPriceText;
    public Color catDisableColor = Color.grey;
    public Color catEnableColor = Color.green;
    /// <summary>
    /// property
    /// </summary>
    private SigilDBEntity m_currentSigil;
    private HeroDBEntity m_currentHero;
    private bool isInit;
    private Action<SigilEquipResponse> sigilEquipCallback;
    private Action<SigilRankUpResponse> sigilRankUpCallback;
    private Action<SigilDisassembleResponse> sigilDisassembleCallback;
    private Action<SigilSellResponse> sigilSellCallback;

    public System.Collections.Generic.List<ItemObject> resourceItemList = new System.Collections.Generic.List<ItemObject>();

    /// <summary>
    /// method
    /// </summary>
    private void Init()
    {
        this.isInit = true;
        foreach (ItemObject item in this.resourceItemList)
        {
            item.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID, 0, 0));
            item.setDisplayParameter(false, true, false);
        }
    }

    /// <summary>
    /// The sigil must be non-null, since RefreshSigilArea reads it without a check. The hero
    /// argument is the viewing hero, used by the equip area and request; the sigil's own owner is
    /// found from its heroKey.
    /// </summary>
    public void Show(SigilDBEntity sigil, HeroDBEntity hero = null)
    {
        if (!this.isInit) this.Init();
        m_currentSigil = sigil;
        m_currentHero = hero;
        RefreshData();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Each call replaces all four callbacks, and any that are left out become null, so those
    /// responses are then not forwarded.
    /// </summary>
    public void SetCallback(Action<SigilEquipResponse> sigilEquipCallback = null, Action<SigilRankUpResponse> sigilRankUpCallback = null, Action<SigilDisassembleResponse> sigilDisassembleCallback = null, Action<SigilSellResponse> sigilSellCallback = null)
    {
        this.sigilEquipCallback = sigilEquipCallback;
        this.sigilRankUpCallback = sigilRankUpCallback;
        this.sigilDisassembleCallback = sigilDisassembleCallback;
        this.sigilSellCallback = sigilSellCallback;
    }

    public void RefreshData()
    {
        RefreshSigilArea();
        RefreshEquipArea();
        RefreshRankUpArea();
        RefreshDisassembleArea();
        RefreshSellArea();
    }

    private void RefreshSigilArea()
    {
        sigilObject.setItem(m_currentSigil);
        sigilNameText.text = m_currentSigil.GetName;
        sigilMainTypeText.text = m_currentSigil.mainTypeExcel.GetString(m_currentSigil.star, m_currentSigil.rank);
        if (m_currentSigil.prefixExcel.effectAttribute != AttributeType.None)
        {
            sigilPrefixText.text = m_currentSigil.prefixExcel.GetString(m_currentSigil.prefixValue);
            sigilPrefixText.gameObject.SetActive(true);
        }
        else sigilPrefixText.gameObject.SetActive(false);
        sigilSubTypeText.text = string.Empty;
        // Sub-stat lines are joined by newlines. Each line shows the sum of that sub-type's
        // values; for example, entries {5, 3} for one sub-type produce a single line showing 8.
        foreach (var item in m_currentSigil.subValueDic)
        {
            if (sigilSubTypeText.text != string.Empty) sigilSubTypeText.text += "\n";
            SigilSubTypeExcelEntity subTypeExcel = SigilSubTypeExcelManager.Instance.GetDataByID(item.Key);
            sigilSubTypeText.text += subTypeExcel.GetString(item.Value.Sum());
        }
        // The localized template receives the category's needCount as {0} and its name as {1}. The
        // text stays in the disabled color unless the owning hero activates the category.
        string catString = PanelContentExcelManager.GetContentText("Sigil_Category");
        catString = string.Format(catString, m_currentSigil.categoryExcel.needCount, m_currentSigil.categoryExcel.GetString());
        sigilCatText.text = catString;
        sigilCatText.color = catDisableColor;
        if (m_currentSigil.heroKey.HasValue)
        {
            heroArea.SetActive(true);
            // The owner is found by matching heroKey among the player's heroes, not taken from
            // m_currentHero.
            HeroDBEntity heroDBEntity = DataManager.Instance.GetPlayerData.heroDictionary.Values.FirstOrDefault(h => h.heroKey == m_currentSigil.heroKey);
            heroImage.sprite = ImageLoader.LoadHeroIcon(heroDBEntity.rankEntity.heroIcon);
            if (m_currentSigil.isCategoryActive(heroDBEntity)) sigilCatText.color = catEnableColor;
        }
        else heroArea.SetActive(false);
    }

    #region 设置

    /// <summary>
    /// equip
    /// </summary>
    private void RefreshEquipArea()
    {
        // Each area may be left unassigned in a layout, and its refresh is then skipped. This
        // panel appears only when a client-side check of equipping this sigil onto the viewing
        // hero reports general success; with no viewing hero it stays hidden.
        if (equipArea == null) return;
        bool hasUpgradeOption = false;
        if (m_currentHero == null)
        {
            hasUpgradeOption = false;
        }
        else
        {
            SigilEquipGOP SigEquipGOP = new SigilEquipGOP(m_currentHero.heroId, m_currentSigil.sigilKey);
            if (SigEquipGOP.check(DataManager.Instance.GetPlayerData).IsGeneralSuccsess())
            {
                hasUpgradeOption = true;
            }
        }
        equipArea.SetActive(hasUpgradeOption);
    }

    /// <summary>
    /// rank up
    /// </summary>
    private void RefreshRankUpArea()
    {
        if (rankUpArea == null) return;
        if (m_currentSigil.nextRankExcel == null)
        {
            rankUpArea.SetActive(false);
            return;
        }
        // The gold cost is read from the next rank's requireList at index star minus one; for
        // example, a 3-star sigil uses requireList[2]. The price turns red when the player holds
        // less gold than that. With no next rank the area hides.
        ItemDBEntity itemGold = new ItemDBEntity(GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID, m_currentSigil.nextRankExcel.requireList[m_currentSigil.star - 1]);
        rankUpPriceText.text = itemGold.quantity.ToString();
        if (DataManager.Instance.GetPlayerData.getItemQuantity(GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID) < itemGold.quantity)
        {
            rankUpPriceText.color = Color.red;
        }
        else
        {
            rankUpPriceText.color = Color.white;
        }
        rankUpArea.SetActive(true);
    }

    /// <summary>
    /// disassemble
    /// </summary>
    private void RefreshDisassembleArea()
    {
        if (disassembleArea == null) return;
        // Disassembly is offered only while the sigil is attached to a hero, and selling only
        // while it is not, so these two areas are never shown together.
        if (m_currentSigil.heroKey.HasValue)
        {
            disassemblePriceText.text = m_currentSigil.starExcel.disassemblePrice.ToString();
            if (DataManager.Instance.GetPlayerData.getItemQuantity(GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID) < m_currentSigil.starExcel.disassemblePrice)
            {
                disassemblePriceText.color = Color.red;
            }
            else
            {
                disassemblePriceText.color = Color.white;
            }
            disassembleArea.SetActive(true);
        }
        else
        {
            disassembleArea.SetActive(false);
        }
    }

    /// <summary>
    /// sell
    /// </summary>
    private void RefreshSellArea()
    {
        if (sellArea == null) return;
        if (m_currentSigil.heroKey.HasValue)
        {
            sellArea.SetActive(false);
        }
        else
        {
            sellPriceText.text = m_currentSigil.sellPrice.ToString();
            sellArea.SetActive(true);
        }
    }

    #endregion

    /// <summary>
    /// Drops both references, so Show must run again before RefreshData or any button handler reads
    /// the sigil.
    /// </summary>
    public void Hide()
    {
        m_currentSigil = null;
        m_currentHero = null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Nothing is sent without a viewing hero; the request carries that hero's ID and this sigil's
    /// key.
    /// </summary>
    public void OnEquipButtonClick()
    {
        if (m_currentHero != null)
        {
            SigilEquip_ClientRequest request = new SigilEquip_ClientRequest(m_currentHero.heroId, m_currentSigil.sigilKey, OnSigilEquipCallback);
            request.DoGOP_SendRequest();
        }
    }

    private void OnSigilEquipCallback(SigilEquipResponse response)
    {
        if (this.sigilEquipCallback != null)
        {
            this.sigilEquipCallback(response);
        }
    }

    public void OnRankUpButtonClick()
    {
        SigilRankUp_ClientRequest request = new SigilRankUp_ClientRequest(m_currentSigil.sigilKey, OnSigilRankUpCallback);
        request.DoGOP_SendRequest();
    }

    private void OnSigilRankUpCallback(SigilRankUpResponse response)
    {
        // Resources refresh on every rank-up response. The popup goes on the main UI's pop-up
        // layer, and its first argument is true only when the result equals Success, although any
        // general success reaches this point.
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
        if (response.result.IsGeneralSuccsess())
        {
            Sigil_RankUp_Result rank_UpResult = UI_PrefabLoader.Load(PrefabName.Sigil_RankUp_Result, UI_MainUIManager.Instance.PopUps, this.GetType()).GetComponent<Sigil_RankUp_Result>();
            rank_UpResult.Show(response.result == GameOPResultCode.Success, response, OnAnimationEnd);
        }
    }

    private void OnAnimationEnd(SigilRankUpResponse response)
    {
        if (this.sigilRankUpCallback != null) this.sigilRankUpCallback(response);
    }

    public void OnDisassembleButtonClick()
    {
        // The request names the owning hero's ID and the sigil's position rather than its key; if
        // no hero matches heroKey, nothing is sent.
        HeroDBEntity heroEntity = DataManager.Instance.GetPlayerData.heroDictionary.Values.FirstOrDefault(h => h.heroKey == m_currentSigil.heroKey);
        if (heroEntity != null)
        {
            SigilDisassemble_ClientRequest request = new SigilDisassemble_ClientRequest(heroEntity.heroId, m_currentSigil.position, OnSigilDisassembleCallback);
            request.DoGOP_SendRequest();
        }
    }

    private void OnSigilDisassembleCallback(SigilDisassembleResponse response)
    {
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
        if (this.sigilDisassembleCallback != null) this.sigilDisassembleCallback(response);
    }

    public void OnSellButtonClick()
    {
        SigilSell_ClientRequest request;
        // The sell request takes a list of keys; this one holds only the current sigil.
        var siglList = new System.Collections.Generic.List<int>();
        siglList.Add(m_currentSigil.sigilKey);
        request = new SigilSell_ClientRequest(siglList, OnSigilSellCallback);
        request.DoGOP_SendRequest();
    }

    private void OnSigilSellCallback(SigilSellResponse response)
    {
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
        if (this.sigilSellCallback != null)
            this.sigilSellCallback(response);
    }
}
