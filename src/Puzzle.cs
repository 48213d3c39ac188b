/*
 * Draws a puzzle reward card. createPuzzleMask sets the title and reward picture, clears the old
 * masks and spawns one mask piece per puzzle part in a grid. refreshPuzzleStatus then hides the
 * mask over each part reported as achieved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;


public class Puzzle : MonoBehaviour
{
    public Text puzzleName;
    public Image rewardPic;
    public GridLayoutGroup grid;

    //use gameobject for rebinding some comp later
    private Dictionary<int, GameObject> puzzleMasks = new Dictionary<int, GameObject>();
    private const int ROW_NUM = 3;
    private const int PUZZLE_WIDTH = 150;
    private const int PUZZLE_HEIGHT = 150;

    public void createPuzzleMask(string nameId, int puzzleCount, ItemDBEntity item)
    {
        puzzleName.text = PanelContentExcelManager.GetContentText(nameId);
        if(item != null)
        {
            rewardPic.sprite = ImageLoader.LoadItemPic(item.excelData.itemPic);
        }
        puzzleMasks.Clear();
        MultiUIPanelBase.DestroyAllChildGameObject(grid.gameObject);

        int rowNum = ROW_NUM;
        // Pieces are laid out three rows high, and cell sizes use integer division. For 9 pieces,
        // colNum is 3 and each cell is 150/3 by 150/3, that is 50 by 50.
        int colNum = puzzleCount / rowNum;

        grid.cellSize = new Vector2(PUZZLE_WIDTH / colNum  , PUZZLE_HEIGHT / rowNum );

        for (int i = 0; i < puzzleCount;i++)
        {
            GameObject maskObj = UI_PrefabLoader.Load( "PuzzleMask" , grid.gameObject, this.GetType());
            puzzleMasks[i] = maskObj;
        }
    }

    public void refreshPuzzleStatus(Dictionary<int, bool> puzzleStatus)
    {
        foreach(var pair in puzzleMasks)
        {
            bool isAchieved = false;
            // A part missing from the dictionary reads as not achieved, so its mask stays visible.
            puzzleStatus.TryGetValue(pair.Key, out isAchieved);
            Image maskImage = pair.Value.GetComponent<Image>();
            if (!isAchieved)
            {
                maskImage.enabled = true;
            }
            else
            {
                maskImage.enabled = false;
            }
        }        
    }

    
}
