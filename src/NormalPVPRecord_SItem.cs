/*
 * Fills one row of the arena battle history from a single record, always describing the opponent
 * rather than the local player. init decides the player's side by comparing the attacker key with
 * the player's own key, then fills in the opponent's icon, name, level and guild, plus the
 * player's own arena-exp change. Win or loss comes from combining that side with the record's
 * winner flag. OnClickBanner later uses the stored record to search for the opponent by nickname,
 * and clickSearchCallback opens their detail popup or shows the error.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class NormalPVPRecord_SItem : MonoBehaviour {
    public Image imgWinLoseBanner;
    public Text txtWinLoseText;
    public Image imgPlayerIcon;
    public Text txtPlayerName;
    public Text txtPlayerLevel;
    public Text txtBattleTime;
    public Text txtTalent;
    public Image imgRevenge;
    public Image imgDetail;
    public Sprite winBanner;
    public Sprite loseBanner;
    public Text guildNameText;
    public Image atkOrDefImage;
    public Text atkOrDefText;
    public Sprite atkImage;
    public Sprite defImage;
    /// <summary>
    /// Green used for the exp change text on a win; a loss uses red instead.
    /// </summary>
    Color getTalentColor = new Color(64f/255f,1f,76f/255f);
    /// <summary>
    /// Kept from init so OnClickBanner can work out the opponent later; init must run before any
    /// click.
    /// </summary>
    private ArenaRecordDBEntity Record;

    public void init(ArenaRecordDBEntity Record)
    {
        this.Record = Record;
        // A record whose attacker and defender are the same player hides the row, but the rest of
        // init still runs and fills it.
        if(Record.attackerKey == Record.defenderKey)
        {
            gameObject.SetActive(false);
        }
        bool playerIsAttacker = true;
        if (Record.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey){
            playerIsAttacker = true;
        }else{
            playerIsAttacker = false;
        }
        // The player attacked, so the opponent shown is the defender and the exp change is read
        // from the attacker's before and after values.
        if (playerIsAttacker)
        {
            imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon(Record.defenderPartialData.picName);
            txtPlayerName.text = Record.defenderPartialData.nickName;
            txtPlayerLevel.text = Record.defenderPartialData.levelData.level.ToString();
            guildNameText.text = Record.defenderPartialData.guildName;
            atkOrDefImage.sprite = atkImage;
            atkOrDefText.text = PanelContentExcelManager.GetContentText("PVP_Record_Atk");
            // Example: before 100 and after 120 gives "+20", while before 100 and after 95 gives
            // -5, which is written as "-" + 5 = "-5".
            var deltaTalentChallenger = Record.attackerAfterArenaExp - Record.attackerBeforeArenaExp;
            if (deltaTalentChallenger > 0)
            {
                txtTalent.text = "+" + deltaTalentChallenger.ToString();
            }else if (deltaTalentChallenger == 0)
            {
                txtTalent.text = "0";
            }else{
                txtTalent.text = "-" + Mathf.Abs(deltaTalentChallenger).ToString();
            }
        }else{
            imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon(Record.attackerPartialData.picName);
            txtPlayerName.text = Record.attackerPartialData.nickName;
            txtPlayerLevel.text = Record.attackerPartialData.levelData.level.ToString();
            guildNameText.text = Record.attackerPartialData.guildName;
            atkOrDefImage.sprite = defImage;
            atkOrDefText.text = PanelContentExcelManager.GetContentText("PVP_Record_Def");

            var deltaTalentDefender = Record.defenderAfterArenaExp - Record.defenderBeforeArenaExp;
            if (deltaTalentDefender > 0)
            {
                txtTalent.text = "+" + deltaTalentDefender.ToString();
            }else if (deltaTalentDefender == 0)
            {
                txtTalent.text = "0";
            }else{
                txtTalent.text = "-" + Mathf.Abs(deltaTalentDefender).ToString();
            }
        }
        // XOR is false only when both flags match, so the player won when their side equals the
        // winning side. Attacker with attacker winning gives a win; defender with attacker winning
        // gives true ^ false negated, a loss.
        bool playerWin = !(playerIsAttacker ^ Record.winnerIsAttacker);
        if (playerWin == true)
        {
            imgWinLoseBanner.sprite = winBanner;
            txtWinLoseText.text = PanelContentExcelManager.GetContentText("Summit_Record_Win");
            txtTalent.color = getTalentColor;
        }else{
            imgWinLoseBanner.sprite = loseBanner;
            txtWinLoseText.text = PanelContentExcelManager.GetContentText("Summit_Record_Lose");
            txtTalent.color = Color.red;
        }
        // Battle time is shown relative to the synchronized server time, not the device clock.
        txtBattleTime.text = PanelContentExcelManager.getLatestTimeString(Record.datetime, DataManager.Instance.GetPlayerData.synchronizedNowTime);
    }
     
    public void onClick_Revenge()
    {
        
    }

    /// <summary>
    /// Picks the opponent's nickname in the same way as init and sends a player search; the result
    /// arrives in clickSearchCallback.
    /// </summary>
    public void OnClickBanner()
    {
        string nickName = string.Empty;
        if (Record.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
        {
            nickName = Record.defenderPartialData.nickName;
        }else{
            nickName = Record.attackerPartialData.nickName;
        }
        SearchPlayerClientRequest request = new SearchPlayerClientRequest(null,nickName,clickSearchCallback);
        request.doGopSendRequest();
    }

    public void clickSearchCallback(Dorvimex.Game.Photon.Operations.SearchPlayerResponse response)
    {
         // On failure only a 1.5 second alert with the result code is shown; the detail popup
         // opens only on success.
         if(response.result.IsGeneralSuccsess() == false)
         {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
         }else{
            UI_FriendDetailPopUp.Instance.Show(response.player,Dorvimex.Game.Utilities.AddFriendState.Other,response.hero, null, response.arenaData, response.hyperArenaData);
         }
    }
}
