/*
 * Shows a fever readout for each character: every FeverUIUnit holds a character icon and a
 * percentage whose colour shifts with the value. Show resets every percentage to 0 and hooks the
 * animator's end behaviour to OnHide. Once a Hide animation completes,
 * EnergyBarController.ResetToNormal finishes the fever.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

[System.Serializable]
public class FeverUIUnit
{
    public Image gemImage;
    public Text numberText;
    public Animator mAnimator;
    public Color startColor = Color.white;
    public Color finalColor = Color.white;

    public void SetData(BattleUnitController unit)
    {
        gemImage.sprite = ImageLoader.LoadPlayerIcon("shero" + unit.Unit.Data.m_id);
        numberText.text = "0%";
    }

    public void SetNumber(float number)
    {
        numberText.text = number.ToString("F0") + "%";
        // The colour reaches finalColor at 2000 and stays there; 500 is a quarter of the way.
        numberText.color = Color.Lerp(startColor, finalColor, Mathf.Clamp01(number / 2000f));
        mAnimator.SetTrigger("Add");
    }
}
public class FeverUIController : MonoBehaviour
{
    public Animator mAnimator;

    static FeverUIController _instance;
    public List<FeverUIUnit> units = new List<FeverUIUnit>();

    public static FeverUIController Instance
    {
        get
        {
            return _instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        _instance = this;
    }


    void OnDestroy()
    {
        _instance = null;
    }

    public void Show()
    {
        // The end callback is rebound on every Show, so the latest show decides what the hide
        // animation triggers.
        mAnimator.GetBehaviour<EndStateBehavior>().m_onEnd = OnHide;
        foreach (FeverUIUnit unit in units)
        {
            unit.SetNumber(0);
        }
        mAnimator.SetTrigger("Show");
    }

    public void Hide()
    {
        mAnimator.SetTrigger("Hide");
    }

    public void OnHide()
    {
        EnergyBarController.Instance.ResetToNormal();
    }

    public void RenewCharacterData()
    {
        // Fills only as many units as there are both units and characters, and skips empty
        // character slots.
        for (int n = 0; n < Mathf.Min(units.Count, BattleContorller.Instance.CharaList.Count); n++)
        {
            if (BattleContorller.Instance.CharaList[n] != null)
            {
                units[n].SetData(BattleContorller.Instance.CharaList[n]);
            }
        }
    }

    public void SetNumber(int index, float number)
    {
        units[index].SetNumber(number);
    }
}
