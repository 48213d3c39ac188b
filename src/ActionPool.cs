//事件pool
public static class ActionPool
{
    //黑集市行為
    public static void GoToBlackMerchantAction( bool saveConfig )
    {
        // Delegates the switch and the save flag, unchanged, to the main UI manager.
        UI_MainUIManager.Instance.switchPanels( PanelName.BlackShop, saveConfig );
    }

    //返回主行為
    public static void GoToMainPageAction( bool saveConfig )
    {
        UI_MainUIManager.Instance.switchPanels( PanelName.MainPage, saveConfig );
    }

    //更新底單資料
    public static void RenewResourcesPanelAction()
    {
        // Refreshes the full resource panel, then the partial resource panel, then the main page's
        // resource display.
        UI_ResourcesPanel.Instance.RenewData();
        UI_PartialResourcePanel.Instance.RenewData();
        UI_MainPagePanel.Instance.renewResourceAction();
    }
}
