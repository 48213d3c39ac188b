/*
 * One wave row in a sweep result list. Callers fill its upper and lower grids by reparenting item
 * objects, and set the wave label and animated gold and exp counters. This component advances the
 * TextAnimationController and SplitText parts itself from Update using Time.deltaTime. init
 * assigns the gold and exp icons once and is reached from Start, setIndex and setExpAndMoney, so
 * the icons exist whichever runs first.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;

public class SweepResultGridSItem : ScrollViewSingleItem {

	public GameObject UpperGrid;
	public GameObject LowerGrid;

    public Text WaveCountLabel;

    public TextAnimationController expAnim;
    public SplitText expSplitTxt;
    public TextAnimationController goldAnim;
    public SplitText goldSplitTxt;

    public ItemObject goldObject;
    public ItemObject expObject;

    bool isInit = false;

    void init()
    {
        if (!isInit)
        {
            isInit = true;
            goldObject.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID, 0, 0));
            expObject.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_PLAYER_EXP_ID, 0, 0));
        }
    }

    public void AddToUpperGrid(GameObject sItem)
    {
        addToGrid(UpperGrid, sItem);
    }
    public void AddToLowerGrid(GameObject sItem)
    {
        addToGrid(LowerGrid, sItem);
    }

    void addToGrid(GameObject grid, GameObject sItem)
    {
        if (grid == null || sItem == null)
            return;
        // Passing false keeps the item's local layout values instead of preserving its world
        // position.
        sItem.transform.SetParent(grid.transform, false);
    }

    public void setIndex(int index)
    {
        init();
        // m_Index is inherited from ScrollViewSingleItem; the label shows the same raw index.
        m_Index = index;
        WaveCountLabel.text = index.ToString();
    }

    public void setExpAndMoney( int exp , int money)
    {
        init();
        expAnim.setTextValue(0f);
        expAnim.setTextValue(exp);
        goldAnim.setTextValue(0f);
        goldAnim.setTextValue(money);
    }

    void Awake()
    {
       
    }

    // Use this for initialization
    void Start () {
        init();
    }
	
    void Update()
    {
        if (expAnim != null)
            expAnim.SyncUpdate(Time.deltaTime);
        if ( expSplitTxt != null)
            expSplitTxt.SyncUpdate(Time.deltaTime);

        if (goldAnim != null)
            goldAnim.SyncUpdate(Time.deltaTime);
        if (goldSplitTxt != null)
            goldSplitTxt.SyncUpdate(Time.deltaTime);
    }
}
