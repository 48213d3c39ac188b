/*
 * Controls a main-page button for a purchase offer tied to the player's registration time. setData
 * stores the payment entry and immediately runs checkAvalible. That method runs a local check
 * operation to decide whether the button stays visible, then gives the timer a one-time open/close
 * window from registerTime to registerTime plus the entry's timeAfterRegister.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
public class RegisterPurchaseButton : MonoBehaviour
{
    public UI_XOperation_Timer timer;
    public PaymentExcelEntity data;
    public void setData(PaymentExcelEntity data)
    {
        this.data = data;

        checkAvalible();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void checkAvalible()
    {
        if (this.data != null)
        {
            //是否未過期
            CheckRegisterPurchaseGOP checkGOP = new CheckRegisterPurchaseGOP(data.id);
            // The check runs against the locally cached player data. Any general success keeps the
            // button visible.
            checkGOP.execute(DataManager.Instance.GetPlayerData);
            if (GOPResultCodeExtension.IsGeneralSuccsess(checkGOP.result))
            {
                this.gameObject.SetActive(true);
            }
            else
            {
                this.gameObject.SetActive(false);
            }

            //set Timer
            string openTime = DataManager.Instance.GetPlayerData.playerDBEntity.registerTime.ToString("yyyy-MM-dd HH-mm-ss");
            // Both ends use the same "yyyy-MM-dd HH-mm-ss" format and the same registerTime, so
            // the window length equals timeAfterRegister exactly. For example, registering at
            // 10:00 with a 72-hour span closes three days later at 10:00.
            string closeTime = (DataManager.Instance.GetPlayerData.playerDBEntity.registerTime.Add(data.timeAfterRegister)).ToString("yyyy-MM-dd HH-mm-ss");
            string s = string.Format("Open:OneTime:{0}:0-0-0-0;Close:OneTime:{1}:0-0-0-0", openTime, closeTime);
            XOperationBase xOperationBase = new XOperationBase
            {
                key = int.MaxValue,
                strWorkingTimeJudger = s,
                strDisplayTimeJudger = "ALL",
                isEnable = true,
            };
            xOperationBase.xOperationGenerator = new XOperationGenerator
            {
                isDisplayTime = true
            };

            timer.setData(xOperationBase);
        }
        else
        {
            // With no payment entry the button is hidden and the timer is not touched.
            this.gameObject.SetActive(false);
        }
    }
}
