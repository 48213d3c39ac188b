/*
 * Shows one guild member row and forwards its clicks. init stores the player data and up to three
 * optional callbacks, then calls refreshData. refreshData fills the icon, name, level, last-online
 * text and localized labels. It picks the background by comparing the row's player key with the
 * local player's key, and switches between the pending-join buttons and the in-guild details. Each
 * click handler passes this row back to its matching callback, and does nothing when that callback
 * was not given.
 */
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

public class GuildMember : MonoBehaviour {

    public Image icon;
    public Text level;
    public Text name;
    public Text job;
    public Text latestOnline;

    public Image nameBackground;
    public Image background;

    public Sprite urBG;
    public Sprite otherBG;

    public GameObject inGuildArea;
    public GameObject allowJoinArea;

    public PlayerPartialData playerPData;

    public List<LocalizationText> localTextList = new List<LocalizationText>();

    private System.Action<GuildMember> onClickFull;
    private System.Action<GuildMember> onClickFunction;
    private System.Action<GuildMember,bool> onClickAllowJoinCallback;

    public void init(PlayerPartialData PPD, System.Action<GuildMember> onClickFull = null, System.Action<GuildMember> onClickFunction = null, System.Action<GuildMember, bool> onClickAllowJoinCallback = null)
    {
        // Localizes the static labels under this row each time the row is initialized, before the
        // player data is written.
        LocalizationText.replaceAllTextUnderGameObject(gameObject);

        this.playerPData = PPD;
        this.onClickFull = onClickFull;
        this.onClickFunction = onClickFunction;
        this.onClickAllowJoinCallback = onClickAllowJoinCallback;
        refreshData();
    }

    public void refreshData()
    {
        icon.sprite = ImageLoader.LoadPlayerIcon(playerPData.picName);
        name.text = playerPData.nickName;
        // Example: a level of 12 gives the text "Lv.12".
        level.text = "Lv." + playerPData.levelData.level;
        latestOnline.text = PanelContentExcelManager.getLatestTimeString(playerPData.playerFunctionTime, DataManager.Instance.GetPlayerData.synchronizedNowTime);

        foreach (LocalizationText item in localTextList)
        {
            if (item != null)
            {
                item.replaceText();
            }
        }

        // The local player's own row gets urBG; every other member's row gets otherBG.
        if (playerPData.playerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
        {
            background.sprite = urBG;
        }
        else
        {
            background.sprite = otherBG;
        }

        // A player awaiting approval sees only the allow-join area; every other position sees the
        // in-guild area instead.
        if (playerPData.guildPosition == GuildPositionType.AwaitForJoin)
        {
            inGuildArea.SetActive(false);
            allowJoinArea.SetActive(true);
        }
        else
        {
            inGuildArea.SetActive(true);
            allowJoinArea.SetActive(false);
            // Only Elder and Master get a title, looked up by key (for example
            // "Guild_Position_Elder"); other ranks leave the job text blank.
            if (playerPData.guildPosition == GuildPositionType.Elder || playerPData.guildPosition == GuildPositionType.Master)
            {
                job.text = PanelContentExcelManager.GetContentText("Guild_Position_" + playerPData.guildPosition);
            }
            else
            {
                job.text = string.Empty;
            }
        }

    }

	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

    public void onClickFullPlayer()
    {
        if (onClickFull != null)
        {
            onClickFull(this);
        }
    }

    public void onClickFunctionButton()
    {
        if (onClickFunction != null)
        {
            onClickFunction(this);
        }
    }

    /// <summary>
    /// Passes the allowJoin choice to the callback together with this row.
    /// </summary>
    public void onClickAllowJoin(bool allowJoin)
    {
        if (onClickAllowJoinCallback != null)
        {
            onClickAllowJoinCallback(this, allowJoin);
        }
    }
}
