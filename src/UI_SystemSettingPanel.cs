/*
 * Fills one language button per entry of the language table and shows the current language's name
 * and the player's legacy code. Choosing a language writes its id to the client cache, saves the
 * cache and redraws. The gift code and legacy code buttons send requests with the trimmed input.
 * The gift code response shows its result and renews the resource panel; the legacy code response
 * redraws, so the code is read again from the player's data.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The system settings pop-up, opened from the player settings: the game's language (one button a
/// language, kept in the client's cache for the next start), a gift code to redeem and the legacy code
/// asked for an email.
/// </summary>
public class UI_SystemSettingPanel : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_SystemSettingPanel m_instance;
    public static UI_SystemSettingPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SystemSettingPanel>();
            }
            return m_instance;
        }
    }

    public GameObject languageGrid;
    public Text txtLanguage;
    public InputField inputGiftCode;
    public InputField inputEmail;
    public Text txtLegacyCode;

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        DestroyAllChildGameObject(languageGrid);
        foreach (LanguageExcelEntity language in LanguageExcelManager.Instance.GetList)
        {
            UI_PrefabLoader.Load<LanguageObject>(languageGrid, GetType()).init(language, onClick_Language);
        }
        // The cached value goes through getPureLangName before the lookup. If no entry matches,
        // the cached value itself is shown.
        LanguageExcelEntity current = LanguageExcelManager.Instance.GetDataByID(LanguageExcelManager.getPureLangName(DataManager.Instance.clientCacheData.language));
        txtLanguage.text = current != null ? current.displayName : DataManager.Instance.clientCacheData.language;
        txtLegacyCode.text = DataManager.Instance.GetPlayerData.playerDBEntity.legacyCode;
    }

    private void onClick_Language(LanguageObject language)
    {
        // Only the client cache changes here; the redraw then shows the new language's name.
        DataManager.Instance.clientCacheData.language = language.excel.id;
        DataManager.Instance.saveClientCacheData();
        RenewData();
    }

    public void onClick_GiftCode()
    {
        new AcceptGiftCodeClientRequest(inputGiftCode.text.Trim(), response =>
        {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
            UI_MainUIManager.Instance.RenewResourcesPanelAction();
        }).doGopSendRequest();
    }

    public void onClick_LegacyCode()
    {
        // The response's content is not read here; the redraw takes the legacy code from the
        // player's data.
        new GetLegacyCodeClientRequest(inputEmail.text.Trim(), response => RenewData()).doGopSendRequest();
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
