using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class UI_LoginPanel : MultiUIPanelBase
{
    public GameObject AnnouncementPanel;

    /// <summary>
    /// The announcement panel is closed every time the login panel is shown.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
        AnnouncementPanel.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }
}
