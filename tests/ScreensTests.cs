/*
 * Screen behaviour is driven one frame at a time with Engine.RunFrame, starting from an engine
 * reset before each test. The tests cover how long an alert stays up and what replaces it, alert
 * texts loaded by running the patcher's table step, opening and closing a pop-up through
 * MultiUIManager's config stack, a scroll view whose grid is rebuilt from tab-filtered data, and
 * paging a grid by a pointer drag. Each test builds the GameObjects it needs and checks the state
 * of the components that result.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in the same xUnit collection never run in parallel, so no two tests reset and drive the
/// static engine at once.
/// </summary>
[Collection("Engine")]
public class ScreensTests
{
    /// <summary>
    /// xUnit makes a new instance for each fact, so the engine is reset before every test.
    /// </summary>
    public ScreensTests() { Engine.Reset(); }

    [Fact]
    public void TextAlertShowsItsTextUntilItsTimeIsUpAndANewMessageReplacesTheOld()
    {
        TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, "first", 1f);
        Engine.RunFrame(0.6f);
        // This comes 0.6 s into the first alert's 1 s and replaces both its text and its message
        // type.
        TextAlertSystem.Instance.Show(TextAlertMessageType.SystemMessage, "second", 1f);
        Assert.Equal("second", TextAlertSystem.Instance.txtMessage.text);
        Assert.Equal(TextAlertMessageType.SystemMessage, TextAlertSystem.Instance.messageType);

        // Now 1.2 s have passed since the first alert and 0.6 s since the second. The container is
        // still shown, so the time limit counts from the latest Show call and not from the first.
        Engine.RunFrame(0.6f);
        Assert.True(TextAlertSystem.Instance.container.activeSelf);
        // Now 1.2 s have passed since the second alert, which is past its 1 s, so the container is
        // hidden.
        Engine.RunFrame(0.6f);
        Assert.False(TextAlertSystem.Instance.container.activeSelf);
    }

    [Fact]
    public void TextAlertShowsAResultCodesTextFromTheShippedTexts()
    {
        // The texts come in with the patcher's table step, as the program loads them.
        Config.DataServerAddressFormat = System.IO.Path.GetTempPath();
        // The language is set to "en" before the texts load, which matches the English strings the
        // assertions expect.
        new GameObject("data").AddComponent<DataManager>().clientCacheData.language = "en";
        var patcher = new GameObject("patcher").AddComponent<DorvimexAssetBundlePatcher_New>();
        patcher.stateChange(AssetBundlePatcherState_New.ExcelDataLoaded);
        // This runs frames until the patcher moves from its table step to AssetBundleStartLoading.
        // The 1000-frame cap ends the loop if the patcher stalls, so the test fails at the
        // assertions instead of hanging.
        for (int i = 0; i < 1000 && patcher.patcherState != AssetBundlePatcherState_New.AssetBundleStartLoading; i++) Engine.RunFrame();

        // The two trailing strings fill the result code's text, giving "The arena" and level "8"
        // in the sentence asserted below.
        TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1f, "The arena", "8");
        Assert.Equal("The arena opens at player level 8.", TextAlertSystem.Instance.txtMessage.text);
        TextAlertSystem.Instance.Show(GameOPResultCode.CampaignLevelIsNotEnough, 1f);
        Assert.Equal("Your level is too low for this stage.", TextAlertSystem.Instance.txtMessage.text);
    }

    [Fact]
    public void APopUpOpenedThroughTheManagersStackClosesWhenItGoesBack()
    {
        new GameObject("DataManager").AddComponent<DataManager>();
        var manager = new GameObject("UI").AddComponent<MultiUIManager>();
        var popUp = (UI_InfoPopup)UI_PrefabLoader.Build(typeof(UI_InfoPopup));
        popUp.transform.SetParent(new GameObject("PopUps").transform);
        // The pop-up must be registered before switchPanels can show it from the widget config
        // added below.
        manager.registerPanel(popUp);

        var config = new UISceneConfig { currentPanel = PanelName.Gift };
        config.addWidgetConfig(popUp.CreateConfig());
        manager.switchPanels(config, true);
        Assert.True(popUp.m_isShow);
        Assert.True(popUp.container.activeSelf);
        Assert.Equal(PanelName.Gift, manager.CurrentPanel);

        // Going back returns true, hides the pop-up and restores MainPage. A second call returns
        // false because there is nothing earlier to return to.
        Assert.True(manager.GoBackPreviousConfig());
        Assert.False(popUp.m_isShow);
        Assert.False(popUp.container.activeSelf);
        Assert.Equal(PanelName.MainPage, manager.CurrentPanel);
        Assert.False(manager.GoBackPreviousConfig());
    }

    // A list of numbers, filtered by its tab: "Odd" or "Even".
    class NumberList : UI_RefreshScrollView_TabPanel<int>
    {
        public List<int> numbers = new List<int>();
        private int m_remainder;

        /// <summary>
        /// With numbers {1,2,3,4,5} and a remainder of 1, this yields {1,3,5}.
        /// </summary>
        protected override List<int> getItemDataList() { return numbers.FindAll(n => n % 2 == m_remainder); }

        protected override void setScrollViewItemData()
        {
            // The map is filled by the base class from getItemDataList. Each entry's value loads a
            // prefab named after it under Grid, so the value 3 gives "Number3".
            foreach (var pair in m_itemIndexToItemDataDict)
            {
                UI_PrefabLoader.Load("Number" + pair.Value, Grid, GetType());
            }
        }

        public override void Item_OnClick(int index, GameObject item) { }

        public override void TabButton_OnClick(string typeName)
        {
            // Any tab name other than "Odd" selects the even numbers.
            m_remainder = typeName == "Odd" ? 1 : 0;
            RenewData();
        }
    }

    [Fact]
    public void ARefreshScrollViewRefillsItsGridFromItsDataWhenATabIsChosen()
    {
        var list = (NumberList)UI_PrefabLoader.Build(typeof(NumberList));
        list.numbers = new List<int> { 1, 2, 3, 4, 5 };
        list.TabSwitcherInstance = new GameObject("tabs").AddComponent<TabSwitcher>();
        foreach (var name in new[] { "Odd", "Even" })
        {
            var tab = new GameObject(name).AddComponent<TabButton>();
            tab.Parameter = name;
            tab.Tab_Switcher = list.TabSwitcherInstance;
            list.TabSwitcherInstance.ButtonList.Add(tab);
        }
        // Initialize runs after both tab buttons are in ButtonList.
        list.Initialize();

        // Tab 0 is "Odd", so the grid holds the odd numbers in list order.
        list.ActiveTabButton(0);
        Assert.Equal(new[] { "Number1", "Number3", "Number5" }, Children(list.Grid));
        Assert.True(list.TabSwitcherInstance.ButtonList[0].IsActive);

        // Clicking the "Even" tab replaces the grid's children instead of adding to them, and it
        // deactivates the first tab.
        list.TabSwitcherInstance.ButtonList[1].Button_OnClick();
        Assert.Equal(new[] { "Number2", "Number4" }, Children(list.Grid));
        Assert.False(list.TabSwitcherInstance.ButtonList[0].IsActive);
    }

    [Fact]
    public void ALeftSwipeOnAPagedGridWhoseMoveEventsHaveNoListenerGoesToTheNextPage()
    {
        new GameObject("runner").AddComponent<CoroutineRunner>();
        var grid = (ChangeViewGrid)UI_PrefabLoader.Build(typeof(ChangeViewGrid));
        // The engine gives each serialized event its own object, here with no listener set.
        grid.customMoveNext = new UnityEngine.Events.UnityEvent();
        grid.customMovePrevious = new UnityEngine.Events.UnityEvent();
        // Three pages are placed as children of the grid's Grid before Initialize.
        for (int i = 0; i < 3; i++) new GameObject("page" + i).transform.SetParent(grid.Grid.transform);
        grid.Initialize();

        // The pointer goes down at x = 300 and comes up at x = 200, a 100-unit drag to the left.
        // After one frame the grid has moved from page 0 to page 1.
        grid.OnPointerDown(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(300, 0) });
        grid.OnPointerUp(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(200, 0) });
        Engine.RunFrame();
        Assert.Equal(1, grid.CurrentItemIndex);
    }

    static string[] Children(GameObject grid)
    {
        // This returns the names of the grid's direct children, in sibling order.
        return Enumerable.Range(0, grid.transform.childCount).Select(i => grid.transform.GetChild(i).name).ToArray();
    }
}
