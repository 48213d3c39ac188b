/*
 * Drives a friend unit's ultimate button. Power grows over time while the unit lives, and
 * dataList, ordered by rising requirePower, splits that power into levels. The currentPower setter
 * clamps the value, compares the level before and after, recolours the button on a level change
 * and fills the front image toward the next level. Casting uses the current level's combo and
 * spends its requirePower. EnergyBarController turns isAbleToCast off during fever.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

[System.Serializable]
public class FriendUltimateData
{
    public bool isAllowToCast;
    public float requirePower;
    public int triggerCombo;

    public Color btnColor = Color.white;
}

public class FriendUltimateController : MonoBehaviour
{
    static FriendUltimateController _instance;

    public Image imgBack;
    public Image imgFront;
    public Image imgPlayIcon;
    public Text txtPower;
    float _currentPower;

    bool isInit = false;
    BattleUnitController targetUnit;
    public float POWER_PER_SECOND = 10;
    /// <summary>
    /// Levels in ascending requirePower. The last entry's requirePower is the power cap, and init
    /// needs at least two entries.
    /// </summary>
    public List<FriendUltimateData> dataList = new List<FriendUltimateData>();

    public bool isAbleToCast = true;


    public static FriendUltimateController Instance
    {
        get
        {
            return _instance;
        }
    }

    public float currentPower
    {
        get
        {
            return _currentPower;
        }
        set
        {
            // The old level is read before the assignment because getCurrentLevel reads this
            // property.
            int before = getCurrentLevel();
            _currentPower = Mathf.Clamp(value, 0, dataList.Last().requirePower);

            int now = getCurrentLevel();
            FriendUltimateData nowData = dataList[getCurrentLevel()];
            FriendUltimateData nextData = dataList[Mathf.Clamp(now + 1, 0, dataList.Count - 1)];

            if (before != now)
            {
                imgBack.color = nowData.btnColor;
                imgFront.color = nextData.btnColor;
                if (nowData.triggerCombo > 0)
                {
                    float ratio = IngameRatio.getUltimateGemRatio(nowData.triggerCombo);
                    txtPower.text = ratio.ToString("0") + "%";
                }
                else
                {
                    txtPower.text = string.Empty;
                }
            }

            // Example: thresholds 50 and 100 with power 70 fill the front image to 0.4.
            float ratioFront = (_currentPower - nowData.requirePower) / (nextData.requirePower - nowData.requirePower);
            imgFront.fillAmount = Mathf.Clamp01(ratioFront);
        }
    }

    // Use this for initialization
    void Awake()
    {
        _instance = this;
    }

    public void init(BattleUnitController unit)
    {
        // With fewer than two levels or no unit, the button is hidden and isInit stays false, so
        // Update and casting do nothing.
        if (dataList.Count < 2)
        {
            gameObject.SetActive(false);
            return;
        }

        if (unit == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        targetUnit = unit;
        imgBack.color = dataList[0].btnColor;
        imgFront.color = dataList[1].btnColor;
        txtPower.text = string.Empty;
        currentPower = 0;
        string playerIconName = "shero" + targetUnit.Unit.Data.m_id;
        Sprite playerIcon = ImageLoader.LoadPlayerIcon(playerIconName);
        imgPlayIcon.sprite = playerIcon;
        imgPlayIcon.color = Color.white;

        isInit = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isInit)
        {
            // A destroyed target stops updates for good; a dead one greys the icon and stops power
            // from growing.
            if (targetUnit == null)
            {
                isInit = false;
                return;
            }

            if (targetUnit.IsDead)
            {
                imgPlayIcon.color = Color.grey;
                return;
            }

            currentPower += Time.deltaTime * POWER_PER_SECOND;
        }
    }

    /// <summary>
    /// Returns n when power lies from requirePower n up to, but not including, requirePower n+1,
    /// and otherwise the last index. With thresholds 0, 50 and 100, power 70 gives 1 and power 100
    /// gives 2.
    /// </summary>
    int getCurrentLevel()
    {
        for (int n = 0; n < dataList.Count - 1; n++)
        {
            if (currentPower >= dataList[n].requirePower && currentPower < dataList[n + 1].requirePower)
            {
                return n;
            }
        }
        return dataList.Count - 1;
    }

    public void onClickCastSkill()
    {
        if (isInit)
        {
            if (isAbleToCast)
            {
                FriendUltimateData currentData = dataList[getCurrentLevel()];
                if (currentData.isAllowToCast)
                {
                    targetUnit.PublicCastSkillByType(OSkillTriggerType.Ultimate, currentData.triggerCombo);
                    // Example: at level 1 with power 70 and requirePower 50, casting leaves 20,
                    // which is level 0.
                    currentPower -= currentData.requirePower;
                }
            }
        }
    }
}
