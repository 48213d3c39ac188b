/*
 * Lists the servers from the server data table and saves the player's choice. OnShow binds the top
 * item to the cached server id. On the first show only, it replaces the grid's children with one
 * item per table row. Clicking any item stores its server id, or -1 when the item has no server,
 * saves the client cache and returns to the StartMain panel.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;

public class SUI_ServerSelectionPanel : MultiUIPanelBase
{
    public SUItem_Server SUItem_Prefab;
    public SUItem_Server originServerItem;
    public UnityEngine.RectTransform serverListGrid;

    private bool isFirstLoad = true;

    protected override void OnShow()
    {
        base.OnShow();
        // If no row matches the cached id, server may be null, and clicking this item then stores
        // -1.
        ServerDataExcelEntity server = DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetDataByID(DataManager.Instance.clientCacheData.serverId);
        originServerItem.server = server;
        originServerItem.onClickCallback += onServerClick;

        // The list is built once; later shows reuse the items already in the grid.
        if (isFirstLoad == true)
        {
            isFirstLoad = false;

            List<UnityEngine.Transform> shouldDestoryTransforms = new List<UnityEngine.Transform>();

            // 先將所有 Item 找出來
            for (int i = 0; i < serverListGrid.transform.childCount; i++)
            {
                shouldDestoryTransforms.Add(serverListGrid.transform.GetChild(i));
            }

            // 移除所有 Item child 關係
            serverListGrid.transform.DetachChildren();

            // 刪除 Item
            foreach (UnityEngine.Transform t in shouldDestoryTransforms)
            {
                UnityEngine.Object.Destroy(t.gameObject);
            }


            // 建立伺服器列表
            foreach (ServerDataExcelEntity item in DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetList)
            {
                UnityEngine.GameObject newServerItemObj = UnityEngine.Object.Instantiate(SUItem_Prefab.gameObject);
                // Items are parented under the grid so its layout arranges them in table order.
                newServerItemObj.transform.parent = serverListGrid.transform;

                SUItem_Server servertItem = newServerItemObj.GetComponent<SUItem_Server>();
                servertItem.server = item;
                servertItem.onClickCallback += onServerClick;
            }
        }
    }

    public void onServerClick(SUItem_Server serverItem)
    {
        if (serverItem.server != null)
        {
            DataManager.Instance.clientCacheData.serverId = serverItem.server.serverId;
        }
        else
        {
            DataManager.Instance.clientCacheData.serverId = -1;
        }
        // The choice is saved before switching panels, so it is kept even if the next panel
        // changes scene.
        DataManager.Instance.saveClientCacheData();
        StartingSceneController.Instance.switchPanels(PanelName.StartMain);
    }
}
