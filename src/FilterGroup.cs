/*
 * Builds a grid of FilterButtons from (label, value) pairs and keeps the list of selected values,
 * where an empty list means "All". In multi-select mode an extra "All" button comes first, clicks
 * toggle values, and selecting every value collapses back to empty. In single-select mode a click
 * replaces the selection. Every change ends in RefeshButtons, which repaints each button's
 * background from the list.
 */
using Dorvimex.Core.DataStructures;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FilterGroup : MonoBehaviour
{
    /// <summary>
    /// view
    /// </summary>
    public GridLayoutGroup grid;
    public bool multiSelect = true;

    /// <summary>
    /// property
    /// </summary>
    private List<string> _selectingValueList = new List<string>();
    private List<FilterButton> buttonList = new List<FilterButton>();
    private List<string> totalValueList = new List<string>();

    /// <summary>
    /// method
    /// </summary>

    public List<string> SelectingValueList
    {
        get
        {
            return this._selectingValueList;
        }
        set
        {
            if (value == null)
            {
                this._selectingValueList = new List<string>();
            }
            else
            {
                // The setter stores the caller's list object itself, so later edits the caller
                // makes to that list change the selection without a repaint.
                this._selectingValueList = value;
            }
            this.RefeshButtons();
        }
    }

    public void Init(List<DorvimexTuple<string, string>> inputList, FilterButton.LoadImageDelegate loadImageMethod = null, float imageSize = 25)
    {
        buttonList = new List<FilterButton>();
        _selectingValueList = new List<string>();
        totalValueList = new List<string>();
        MultiUIPanelBase.DestroyAllChildGameObject(this.grid.gameObject);

        if (multiSelect)
        {
            /// 全选button
            FilterButton btn = UI_PrefabLoader.Load<FilterButton>(this.grid.gameObject, this.GetType());
            btn.Init("All", null, "All", this.OnFilterButtonClick);
            this.buttonList.Add(btn);
        }
        int i = 0;
        foreach (var item in inputList)
        {

            // Inserts a filler button made by a bare Init, which is non-interactive, before each
            // item where (i + 1) is a multiple of constraintCount. For example, with
            // constraintCount 4 the fillers come before items i = 3, 7, 11. Fillers are never
            // added to buttonList, so they are never repainted.
            if (multiSelect && i > 0 && (i + 1) % this.grid.constraintCount == 0)
            {
                ///换行protection button
                var emptyBtn = UI_PrefabLoader.Load<FilterButton>(this.grid.gameObject, this.GetType());
                emptyBtn.Init();
            }
            this.totalValueList.Add(item.item2);
            FilterButton b = UI_PrefabLoader.Load<FilterButton>(this.grid.gameObject, this.GetType());
            b.Init(item.item1, loadImageMethod, item.item2, this.OnFilterButtonClick);
            b.SetImageSize(imageSize);
            this.buttonList.Add(b);
            i++;
        }
        this.RefeshButtons();
    }

    public void RefeshButtons()
    {
        foreach (FilterButton btn in this.buttonList)
        {
            // Any button whose value is "All" is lit only when nothing is selected, whether or not
            // it is the extra button.
            if (btn.GetValue == "All")
            {
                btn.SetSelect(this._selectingValueList.Count == 0);
            }
            else
            {
                btn.SetSelect(this._selectingValueList.Contains(btn.GetValue));
            }
        }
    }

    public void OnFilterButtonClick(string buttonValue)
    {
        if (multiSelect)
        {
            if (buttonValue == "All")
            {
                this._selectingValueList.Clear();
            }
            else if (this._selectingValueList.Contains(buttonValue))
            {
                this._selectingValueList.Remove(buttonValue);
            }
            else
            {
                this._selectingValueList.Add(buttonValue);
                // Picking the last unselected value clears the list, so "everything selected" is
                // stored as the empty "All" state. For example, with 3 values, choosing the third
                // leaves the list empty.
                if (this._selectingValueList.Count == this.totalValueList.Count)
                {
                    this._selectingValueList.Clear();
                }
            }
        }
        else
        {
            // In single-select mode the list always holds exactly the last clicked value.
            this._selectingValueList.Clear();
            this._selectingValueList.Add(buttonValue);
        }
        this.RefeshButtons();
    }
}
