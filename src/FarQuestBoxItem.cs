/*
 * Shows a far-quest reward box as open or closed, based on the status passed to Renew.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;

public class FarQuestBoxItem : ScrollViewSingleItem
{
    public Image Icon;
    public FarQuestStatus boxStatus;

    public void Renew(FarQuestStatus newStatus) 
    {
        boxStatus = newStatus;

        // Only Clear shows the opened box; every other status shows the closed one.
        if (boxStatus == FarQuestStatus.Clear)
        {
            Icon.sprite = ImageLoader.LoadStagePic("MapIcon_Box01Open");
        }
        else
        {
            Icon.sprite = ImageLoader.LoadStagePic("MapIcon_Box01");
        }
    }

    void Awake()
    {

    }

    void Start()
    {

    }

    void Update()
    {

    }
}
