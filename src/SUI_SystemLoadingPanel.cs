/*
 * Shows asset-bundle patcher progress on the loading screen. Awake loads a localization text asset
 * from Resources for the saved language (default zh-TW) and starts the Localizer. It then captures
 * display text for each patcher state and the title, and clears the localization data again.
 * Update polls DorvimexAssetBundlePatcher_New every frame and shows the mapped text or, if
 * unmapped, the enum name. It adds cycling dots while Excel data is parsing and a done/total count
 * while bundles load.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using System.Globalization;
using Dorvimex.SevenSouls.Utilities.Localization;

public class SUI_SystemLoadingPanel : MultiUIPanelBase
{
    #region Singleton
    private static SUI_SystemLoadingPanel m_instance;
    public static SUI_SystemLoadingPanel Instance
    {
        get { return m_instance; }
    }
    #endregion


    /// <summary>
    /// 標題文字
    /// </summary>
    public UnityEngine.UI.Text statusTitle;

    /// <summary>
    /// 狀態文字
    /// </summary>
    public UnityEngine.UI.Text status;

    /// <summary>
    /// 點到第幾個點了
    /// </summary>
    int point = 0;

    /// <summary>
    /// 計時一個點要停留多久
    /// </summary>
    float pointTime = 0;

    /// <summary>
    /// 替換文字用
    /// </summary>
    public Dictionary<AssetBundlePatcherState_New, string> tempReplaceStrings = new Dictionary<AssetBundlePatcherState_New, string> { };


    void Awake()
    {
        // Uses the "language" PlayerPrefs key, or the zh-TW culture name when none is saved.
        string languageName = UnityEngine.PlayerPrefs.GetString("language", CultureInfo.GetCultureInfo("zh-TW").Name);

        string targetLang = LanguageExcelManager.getPureLangName(languageName);

        // A matching asset named "localization_" plus the language must exist under
        // Resources/Loading; `as TextAsset` yields null otherwise.
        TextAsset loadingAsset = Resources.Load("Loading/localization_" + targetLang, typeof(TextAsset)) as TextAsset;
        LocalizationConverter.abosrbOneLang(targetLang, new MemoryStream(loadingAsset.bytes));

        Localizer.LanguageName = languageName;
        Localizer.Initialize();

        // 全域變數 UI
        m_instance = this;

        // 對應狀態表
        SUI_SystemLoadingPanel s = this;
        // Built between Localizer.Initialize and the Clear calls below, so every state text is
        // captured as a plain string while the localization data is loaded.
        Dictionary<AssetBundlePatcherState_New, string> tempDic = new Dictionary<AssetBundlePatcherState_New, string> { 
            { AssetBundlePatcherState_New.NotActive, PanelContentExcelManager.GetContentText("NotActive") },
            { AssetBundlePatcherState_New.Start, PanelContentExcelManager.GetContentText("Start") },
            { AssetBundlePatcherState_New.LocalDataLoaded, PanelContentExcelManager.GetContentText("LocalDataLoaded") },
            { AssetBundlePatcherState_New.ServerListLoading, PanelContentExcelManager.GetContentText("ServerListLoading") },
            { AssetBundlePatcherState_New.ServerListLoaded,PanelContentExcelManager.GetContentText("ServerListLoaded") },
            { AssetBundlePatcherState_New.AnnouncementLoading, PanelContentExcelManager.GetContentText("AnnouncementLoading") },
            { AssetBundlePatcherState_New.AnnouncementLoaded, PanelContentExcelManager.GetContentText("AnnouncementLoaded") },
            { AssetBundlePatcherState_New.GameVersionDataLoading, PanelContentExcelManager.GetContentText("GameVersionDataLoading") },
            { AssetBundlePatcherState_New.GameVersionDataLoaded, PanelContentExcelManager.GetContentText("GameVersionDataLoaded") },
            { AssetBundlePatcherState_New.ABVersionDataLoading, PanelContentExcelManager.GetContentText("ABVersionDataLoading") },
            { AssetBundlePatcherState_New.ABVersionDataLoaded,PanelContentExcelManager.GetContentText("ABVersionDataLoaded") },
            { AssetBundlePatcherState_New.ExcelDataLoading, PanelContentExcelManager.GetContentText("ExcelDataLoading") },
            { AssetBundlePatcherState_New.ExcelDataLoaded,PanelContentExcelManager.GetContentText("ExcelDataLoaded") },
            { AssetBundlePatcherState_New.ExcelDataParsing, PanelContentExcelManager.GetContentText("ExcelDataParsing") },
            { AssetBundlePatcherState_New.AssetBundleStartLoading,PanelContentExcelManager.GetContentText("AssetBundleStartLoading") },
            { AssetBundlePatcherState_New.AssetBundleLoading,PanelContentExcelManager.GetContentText("AssetBundleLoading") },
            { AssetBundlePatcherState_New.AssetBundleLoaded,PanelContentExcelManager.GetContentText("AssetBundleLoaded") },
            { AssetBundlePatcherState_New.Done,PanelContentExcelManager.GetContentText("Done") },
            { AssetBundlePatcherState_New.ERROR_ABVersion,PanelContentExcelManager.GetContentText("ERROR_ABVersion") },
            { AssetBundlePatcherState_New.ERROR_Announcement,PanelContentExcelManager.GetContentText("ERROR_Announcement") },
            { AssetBundlePatcherState_New.ERROR_AssetBundle,PanelContentExcelManager.GetContentText("ERROR_AssetBundle") },
            { AssetBundlePatcherState_New.ERROR_GameVersionData,PanelContentExcelManager.GetContentText("ERROR_GameVersionData") },
            { AssetBundlePatcherState_New.ERROR_GameVersionMajor,PanelContentExcelManager.GetContentText("ERROR_GameVersionMajor") },
            { AssetBundlePatcherState_New.ERROR_OutOfTime,PanelContentExcelManager.GetContentText("ERROR_OutOfTime") },
            { AssetBundlePatcherState_New.ERROR_ServerList,PanelContentExcelManager.GetContentText("ERROR_ServerList") }
        };
        s.tempReplaceStrings = tempDic;

        this.statusTitle.text = PanelContentExcelManager.GetContentText("StartingLoadingPanel_StateTitle");
        // From here on, the panel uses only the strings captured above.
        LocalizationConverter.Clear();
        Localizer.Clear();
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    void Update()
    {
        // 判斷顯示文字
        string text = DorvimexAssetBundlePatcher_New.Instance.patcherState.ToString();
        // States missing from the table fall back to the enum name set above.
        if (this.tempReplaceStrings.ContainsKey(DorvimexAssetBundlePatcher_New.Instance.patcherState) == true)
        {
            text = this.tempReplaceStrings[DorvimexAssetBundlePatcher_New.Instance.patcherState];
            // 解析 Excel 時跳動動畫
            if (DorvimexAssetBundlePatcher_New.Instance.patcherState == AssetBundlePatcherState_New.ExcelDataParsing)
            {
                string parsingStr = string.Empty;
                // Dots are built from the current count before it advances, so a new dot appears
                // on the next frame.
                for (int i = 0; i < this.point; i++)
                {
                    parsingStr += ".";
                }

                this.pointTime += Time.deltaTime;
                // At 60 fps (deltaTime about 0.0167), 13 frames reach about 0.217 s and add a dot.
                // The count runs 0, 1, 2, 3 and back to 0, so a full cycle takes a little over 0.8
                // s.
                if (this.pointTime > 0.2f)
                {
                    this.pointTime = 0;
                    this.point++;

                    if (this.point > 3)
                    {
                        this.point = 0;
                    }
                }

                text += parsingStr;
 
            }

        }

        // Applies whether or not the state is mapped. With 3 of 10 bundles done, it appends "
        // (3/10)".
        if (DorvimexAssetBundlePatcher_New.Instance.patcherState == AssetBundlePatcherState_New.AssetBundleLoading)
        {
            int total = DorvimexAssetBundlePatcher_New.Instance.assetBundleTotalCount;
            int done = DorvimexAssetBundlePatcher_New.Instance.assetBundleDoneCount;
            text += string.Format(" ({0}/{1})", done, total);
        }

        this.status.text = text;
    }

    protected override void OnShow()
    {
        base.OnShow();

    }
}
