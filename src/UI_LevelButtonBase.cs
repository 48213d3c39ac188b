/*
 * Shared base for buttons gated by a sub-system type. On click it checks whether the player may
 * enter and then either fires `onSuccessEvent` or shows a 1.5-second alert explaining why not.
 * Campaign-function buttons are checked against the unlock conditions of the episode named by
 * `campaignEpisodeConstrintName`. All other types use the player's sub-system availability and
 * enable type. Subclasses override `init`, `updateByMain`, `Update` and `onClick` to add display
 * logic.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;
using UnityEngine.Events;
using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;
using System.Collections.Generic;
using System.Linq;


public class UI_LevelButtonBase : MonoBehaviour
{
    public SubSystemType levelConstraintType;
    public Image image;
    public UnityEvent onSuccessEvent;
    public string campaignEpisodeConstrintName = string.Empty;

	/// <summary>
	/// Looked up again on every access, using the enum name as the table key; may be null when no
	/// row matches.
	/// </summary>
	protected LevelConstraintExcelEntity entity{
		get{
			return LevelConstraintExcelManager.Instance.GetDataByID(levelConstraintType.ToString());
		}
	}

	private Button currentButton;   
	
	// Use this for initialization
	void Awake () {
	
	}

	void Start () {
	
	}

	/// <summary>
	/// The Button is fetched once and cached. On each enable, the animator is pushed back to the
	/// normal trigger so it starts from its normal state.
	/// </summary>
	void OnEnable(){
		if (currentButton == null) {
			currentButton = GetComponent<Button>();
		}

		if (currentButton != null && currentButton.animator != null){
			currentButton.animator.SetTrigger(currentButton.animationTriggers.normalTrigger);
		}	    
	}
    public virtual void init()
    {
    }
	protected virtual void Update(){
    }
    public virtual void updateByMain()
    {
    }
    public virtual void onClick()
    {
        if (levelConstraintType == SubSystemType.CampaignFunction)
        {
            // A missing episode shows a system error and fires no success event.
            CampaignEpisodeExcelEntity campaignEpisodeExcelEntity = CampaignEpisodeExcelManager.Instance.GetDataByID(campaignEpisodeConstrintName);
            if (campaignEpisodeExcelEntity == null)
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.SystemError, 1.5f);
            }
            else
            {
                // Each tuple holds a condition type, its parameter strings and a pass flag.
                List<DorvimexTuple<CampaignCondition, List<string>, bool>> validCheckList = UtilitiesFunctions.getCampaignValids(campaignEpisodeExcelEntity.unlock, DataManager.Instance.GetPlayerData);
                bool campaignPass = true;
                // Only the first failing condition produces an alert and stops the loop. A failing
                // condition other than Level or Progress still blocks success but shows no
                // message.
                foreach(var check in validCheckList)
                {
                    if(check.item3 == false)
                    {
                        campaignPass = false;
                        if(check.item1 == CampaignCondition.Level)
                        {
                            // For a Level condition, the first parameter string is shown as the
                            // required level.
                            TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, campaignEpisodeExcelEntity.episodeName, check.item2.First());
                        }
                        else if(check.item1 == CampaignCondition.Progress)
                        {
                            // For a Progress condition, the first parameter is a stage ID,
                            // resolved to the stage's display name.
                            CampaignStageExcelEntity excelEntity = CampaignStageExcelManager.Instance.GetDataByID(check.item2.First());
                            TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_CampaignProgressNotReach, 1.5f, campaignEpisodeExcelEntity.episodeName, excelEntity.getName);
                        }
                        break;
                    }
                }
                if(campaignPass)
                {
                    onSuccessEvent.Invoke();
                }
            }
        }
        else if(!DataManager.Instance.GetPlayerData.isSubSystemAvalible(levelConstraintType))
        {
            // When the entity is missing, name and level fall back to an empty string and 0.
            // DisableAndDisappear shows no alert at all.
            SubSystemEnableType enableType = DataManager.Instance.GetPlayerData.getSubSystemEnableType(levelConstraintType.ToString());
            string levelName = entity != null ? entity.getName : string.Empty;
            int requireLevel = entity != null ? entity.levelRequire : 0;
            if (enableType == SubSystemEnableType.Enable)
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, levelName, requireLevel.ToString());
            }
            else if(enableType == SubSystemEnableType.DisableAndGrey)
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.SubSystemAvalibleInFuture, 1.5f, levelName);
            }
        }
        else
        {
            onSuccessEvent.Invoke();
        }
    }

}
