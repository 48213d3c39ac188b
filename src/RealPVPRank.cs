/*
 * Fills a rank badge from the rank table for a given level. It sets the name, background, picture
 * and number backing, and a count of levels left to the top rank. When exp is given, it also adds
 * a row of lit and dark stars.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class RealPVPRank : MonoBehaviour
{

    public Text rankName;
    public Image RankBg;
    public Image RankNumberBg;
    public Text RankNumber;
    public Image RankPic;
    public GameObject GridStar;

    public void setRankData(int level , int exp = -1)
    {
        // A negative level hides the whole badge.
        if (level < 0)
        {
            this.gameObject.SetActive(false);
            return;
        }
        this.gameObject.SetActive(true);
        RealPVPRankExcelEntity rankData = RealPVPRankExcelManager.Instance.getRealPVPRankExcelEntity( level );

        rankName.text = rankData.getName;
        RankBg.sprite = ImageLoader.LoadOtherPic( rankData.rankBg );
        RankPic.sprite = ImageLoader.LoadHeroIcon( rankData.rankPic );
        RankNumberBg.sprite = ImageLoader.LoadOtherPic( rankData.rankNumBg );

        // Shows how many levels remain up to the highest level. At zero or fewer, a smaller font
        // shows the max-level text instead.
        int changeLevelNum = RealPVPRankExcelManager.Instance.hightestLevel() - rankData.level;
        if ( changeLevelNum > 0)
        {
            RankNumber.fontSize = 30;
            RankNumber.text = changeLevelNum.ToString();
        }
        else
        {
            RankNumber.fontSize = 18;
            RankNumber.text = PanelContentExcelManager.GetContentText("RealPvPMaxLevelText");
        }

        MultiUIPanelBase.DestroyAllChildGameObject(GridStar);
        if (exp >= 0)
        {
            // The number of lit stars is the exp above this rank's base exp. For example, with
            // updateLevelNeed 5 and exp 2 above base, two light and three dark stars appear.
            int currentStarNum = exp - rankData.exp;
            int startNum = rankData.updateLevelNeed;
            for (int i = 0 ; i < startNum ; i++)
            {
                if (i < currentStarNum)
                {
                    UI_PrefabLoader.Load("RealPVPStar_Light", GridStar, this.GetType());
                }
                else
                {
                    UI_PrefabLoader.Load("RealPVPStar_Dark", GridStar, this.GetType());
                }
            }
        }
    }

}
