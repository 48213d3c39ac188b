/*
 * Level-gated button that refreshes its look from the player's sub-system state. `updateByMain`
 * first reads the enable type. Enable leads to a real availability check, which differs for
 * campaign functions, raid bosses and all other sub-systems. Available buttons are drawn white,
 * and every reminder entry is shown and has its event fired. Unavailable buttons are drawn grey
 * with reminders hidden. DisableAndGrey greys the button without any check. DisableAndDisappear
 * deactivates the whole object. `init` fills the button label from the campaign episode or level
 * constraint tables.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using System.Collections.Generic;

public class UI_GeneralLevelButton : UI_LevelButtonBase,IReplaceTextByLocalization
{
    //有某些限定，會造成此subsystem nonactive
    public Text buttonName;
    public List<ReminderEvent> reminderEventList = new List<ReminderEvent>();

    public override void init()
    {
        replaceText();
    }

    public override void updateByMain()
    {
        base.updateByMain();
        bool avalible = false;
        SubSystemEnableType enableType = DataManager.Instance.GetPlayerData.getSubSystemEnableType(levelConstraintType.ToString());
        if (enableType == SubSystemEnableType.Enable)
        {
            //系統 Need special check
            if (levelConstraintType == SubSystemType.CampaignFunction)
            {
                // A missing episode for `campaignEpisodeConstrintName` counts as unavailable
                // rather than failing.
                CampaignEpisodeExcelEntity campaignEpisodeExcelEntity = CampaignEpisodeExcelManager.Instance.GetDataByID(campaignEpisodeConstrintName);
                if(campaignEpisodeExcelEntity == null)
                {
                    avalible = false;
                }
                else
                {
                     avalible = UtilitiesFunctions.campaignValidCheck(campaignEpisodeExcelEntity.unlock, DataManager.Instance.GetPlayerData);
                }

            }
            else if(levelConstraintType == SubSystemType.RaidBoss)
            {
                // The button is available if at least one raid boss operation on the player's
                // server is both enabled and inside its working time window.
                List<XOperationBase> opList = XOperationBaseManager.Instance.GetAllByType(XOpeartionType.RaidBoss, DataManager.Instance.GetPlayerData.playerDBEntity.serverId);
                avalible = false;
                foreach(var op in opList)
                {
                    if(op.isEnable && op.workingTimeJudger.isAvalibleInTime(DataManager.Instance.GetPlayerData.synchronizedNowTime))
                    {
                        avalible = true;
                    }
                }
            }
            else if(DataManager.Instance.GetPlayerData.isSubSystemAvalible(levelConstraintType))
            {
                avalible = true;
            }
            else
            {
                avalible = false;
            }

            
            if(avalible)
            {
                image.color = Color.white;

                // Each entry's event is invoked even when its reminder object is unset; only the
                // SetActive call is null-guarded.
                foreach(var info in reminderEventList)
                {
                    if(info.reminder != null)
                    {
                        info.reminder.SetActive(true);
                    }
                    info.settingReminderEvent.Invoke();
                }
            }
            else
            {
                image.color = Color.grey;
                foreach(var info in reminderEventList)
                {
                    if(info.reminder != null)
                    {
                        info.reminder.SetActive(false);
                    }
                }
            }
        }
        else if (enableType == SubSystemEnableType.DisableAndGrey)
        {
            image.color = Color.grey;
            foreach (var info in reminderEventList)
            {
                if(info.reminder != null)
                {
                    info.reminder.SetActive(false);
                }
            }
        }
        else if (enableType == SubSystemEnableType.DisableAndDisappear)
        {
            // Once deactivated, the object stops receiving its own updates. It stays hidden until
            // something else reactivates it.
            this.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Leaves the existing label untouched when `buttonName` is unassigned or the table lookup
    /// finds nothing.
    /// </summary>
    public void replaceText()
    {
        if (buttonName != null)
        {
            // Campaign-function buttons take their label from the episode named by
            // `campaignEpisodeConstrintName`. All others use the level constraint entry keyed by
            // the sub-system type.
            if (levelConstraintType == SubSystemType.CampaignFunction)
            {
                CampaignEpisodeExcelEntity campaignEpisodeExcelEntity = CampaignEpisodeExcelManager.Instance.GetDataByID(campaignEpisodeConstrintName);
                if (campaignEpisodeExcelEntity != null)
                {
                    buttonName.text = campaignEpisodeExcelEntity.episodeName;
                }
            }
            else if (entity != null)
            {
                buttonName.text = entity.getName;
            }
        }
    }
}
