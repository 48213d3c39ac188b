using System;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One difficulty of a special chapter: its stage's name and energy cost; a click hands the stage
/// to the difficulty pop-up.
/// </summary>
public class ChooseDifficultStage_SItem : MonoBehaviour
{
    public Text txtStageName;
    public Text txtEnergy;

    public CampaignStageExcelEntity stage;
    private Action<ChooseDifficultStage_SItem> m_onClick;

    public void setData(CampaignStageExcelEntity stage, Action<ChooseDifficultStage_SItem> onClick)
    {
        this.stage = stage;
        m_onClick = onClick;
        txtStageName.text = stage.getName;
        txtEnergy.text = stage.totalEnergy.ToString();
    }

    public void onClick()
    {
        if (m_onClick != null)
        {
            m_onClick(this);
        }
    }
}
