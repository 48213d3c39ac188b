/*
 * Writes a puzzle part's label from localized format strings. It uses a plain template, or a
 * template that also shows the duplicate points when they are given.
 */
using UnityEngine;
using UnityEngine.UI;

public class PuzzleItem : MonoBehaviour
{

    public GameObject container;
    public Text puzzleItemName;

    public void setName( string nameId , int puzzleSite, int duplicatePoint = 0 )
    {
        string contentItemName = PanelContentExcelManager.GetContentText( nameId );
        // Any non-zero duplicatePoint, negative values included, selects the duplicate template.
        if ( duplicatePoint == 0 )
        {
            string contentName = PanelContentExcelManager.GetContentText( "PuzzleItem_Name" );
            // Positions are shown one-based: puzzleSite 0 is formatted as "1".
            contentName = string.Format( contentName, (puzzleSite + 1).ToString(), contentItemName ); //{puzzleSite}、{itemName}
            puzzleItemName.text = contentName;
            return;
        }

        //set duplicate number
        string contentNameDuplicate = PanelContentExcelManager.GetContentText("PuzzleItem_Name_Duplicate");
        contentNameDuplicate = string.Format(contentNameDuplicate, (puzzleSite + 1).ToString(), contentItemName, duplicatePoint); //{puzzleSite}、{itemName} {point}
        puzzleItemName.text = contentNameDuplicate;
    }

}
