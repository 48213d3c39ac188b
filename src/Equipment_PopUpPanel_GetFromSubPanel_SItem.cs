/*
 * Fills one source cell with an icon, a chapter name and a stage name, changing only the parts
 * that receive a value.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Equipment_PopUpPanel_GetFromSubPanel_SItem : ScrollViewSingleItem
{
    public Image StageIcon;
    public Text ChapterName, StageName;

    public void SetInformation(Sprite _picture, string _ChapterName, string _StageName) 
    {
        if (this.StageIcon != null || this.StageIcon != null) 
        {
            if (_picture != null) 
            {
                this.StageIcon.sprite = _picture;
            }
        }
        if (this.ChapterName != null || this.ChapterName != null) 
        {
            // An empty string keeps the previous text instead of clearing it. To blank a name,
            // assign the Text directly.
            if (_ChapterName != String.Empty) 
            {
                this.ChapterName.text = _ChapterName;
            }
        }
        if (this.StageName != null || this.StageName != null) 
        {
            if (_StageName != String.Empty) 
            {
                this.StageName.text = _StageName;
            }
        }
    }
}
