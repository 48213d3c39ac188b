using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

/// <summary>
/// The screen of a player without a guild, to create one (its name, icon, who may join and the
/// least level to join) or to join one by its key. Once in a guild, the guild panel opens.
/// </summary>
public class UI_GuildCreateOrJoinPanel : MultiUIPanelBase
{
    public InputField inputGuildName;
    public InputField inputGuildKey;
    public string guildPicFrontName = string.Empty;
    public GuildJoinType guildJoinType = GuildJoinType.AllowAll;
    public int minimumLevel = 1;

    private static UI_GuildCreateOrJoinPanel m_instance;
    public static UI_GuildCreateOrJoinPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildCreateOrJoinPanel>();
            }
            return m_instance;
        }
    }

    public void onClickCreate()
    {
        CreateGuild_ClientRequest request = new CreateGuild_ClientRequest(inputGuildName.text, guildPicFrontName, guildJoinType, minimumLevel, response =>
        {
            if (response.resultCode.IsGeneralSuccsess())
            {
                openGuild();
            }
        });
        request.DoGOP_SendRequest(false);
    }

    public void onClickJoin()
    {
        int guildKey;
        int.TryParse(inputGuildKey.text, out guildKey);
        RequestForJoinGuild_ClientRequest request = new RequestForJoinGuild_ClientRequest(guildKey, response =>
        {
            if (response.resultCode == GameOPResultCode.SuccessButAwaitForJoinGuild)
            {
                TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
            }
            else if (response.resultCode.IsGeneralSuccsess())
            {
                openGuild();
            }
        });
        request.DoGOP_SendRequest(false);
    }

    private void openGuild()
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.Guild_New);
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
