/*
 * A saved-team row in a list. SetParameter sets the name and stores the use action, and
 * AddToHeroGrid reparents hero entries into HeroGrid while keeping their local layout.
 * UseButton_OnClick calls the stored action with this row's m_Index.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UseDefaultTeamGridSItem : ScrollViewSingleItem
{
    public GameObject HeroGrid;
    public Text TeamName;
    public Button UseButton;

    private Action<int> useButtonAction;

    public void SetParameter(string _teamName, Action<int> _useButtonAction)
    {
        if (TeamName != null)
        {
            TeamName.text = _teamName;
        }
        useButtonAction = _useButtonAction;
    }

    public void AddToHeroGrid(GameObject sItemObj)
    {
        if (HeroGrid == null || sItemObj == null)
            return;
        sItemObj.transform.SetParent(HeroGrid.transform, false);
    }

    public void UseButton_OnClick()
    {
        if (useButtonAction != null)
        {
            useButtonAction(m_Index);
        }
    }

    // Use this for initialization
    void Awake()
    {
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
