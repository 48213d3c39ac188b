/*
 * Shows or hides a special gacha entry button. It scans the operation list for the first
 * extra-gacha operation that is working and whose first gacha extension is marked as a special
 * entry. It keeps that operation as the current target and shows `content` only while one is
 * found. Each frame it re-checks the target's status against the synchronized server time. When
 * the target stops working, it clears the target and rescans. A click opens the special gacha
 * panel for the current target.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System.Collections.Generic;
using UnityEngine;

public class SpecialGachaEntryController : MonoBehaviour
{
    public GameObject content;
    private XOperationBase opData;
    // Use this for initialization
    void Start()
    {
        UpdateOPData();
    }

    private void GetXData()
    {
        opData = null;
        HashSet<PlayerDataType> datatype = new HashSet<PlayerDataType>(){
            PlayerDataType.XO_OperationBase,
        };
        GetXDataClientRequest getXreq = new GetXDataClientRequest(datatype, (GetXDataResponse res) =>
        {
            UpdateOPData();
        });
        getXreq.doGopSendRequest();
    }
    private void UpdateOPData()
    {
        // The first matching operation wins. The list order decides which one is used when several
        // qualify. `opData` is not cleared here, so callers reset it first when a fresh scan is
        // needed.
        foreach(var opdata in XOperationBaseManager.Instance.GetList)
        {
            XOperationStatus opStatus = opdata.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
            // The count check must stay ahead of the index check, or an empty extension list would
            // throw on element 0.
            if (opdata.opeationType == XOpeartionType.ExtraGacha &&
                opStatus == XOperationStatus.Working &&
                opdata.gachaExtendList.Count > 0 &&
                opdata.gachaExtendList[0].isSpecialEntry)
            {
                opData = opdata;
                break;
            }
        }

        if (opData == null)
        {
            content.SetActive(false);
        }
        else
        {
            content.SetActive(true);
        }

       
    }
    // Update is called once per frame
    void Update()
    {
        if(opData != null)
        {
            XOperationStatus opStatus = opData.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
            // Once the target leaves Working, the target is dropped and the list rescanned. A
            // later operation can then take over, or the content gets hidden when none is left.
            if(content.activeSelf && opStatus != XOperationStatus.Working)
            {
                opData = null;
                UpdateOPData();
            }
            // Covers content being switched off elsewhere while the target is still working.
            if(!content.activeSelf && opStatus == XOperationStatus.Working)
            {
                content.SetActive(true);
            }
        }
        else if (content.activeSelf)
        {
            content.SetActive(false);
        }
    }

    public void OnClick()
    {
        // Nothing happens when no qualifying operation was found.
        if(opData != null)
        {
            UI_SpecialGachaPanelPopUp.Instance.Show(opData);
        }
    }
}
