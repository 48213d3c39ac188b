/*
 * Shows one tutorial text at once, with no queue or typing, and moves the content box vertically
 * to the given position; the single-argument overload uses Vector3.zero.
 */
using Dorvimex.Game.Entity;
using UnityEngine;

public class TutorialSmallTextController : TutorialTextController
{
    private static TutorialSmallTextController _instance;
    public static TutorialSmallTextController Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }


    public override void AddShowString(TutorialTextExcelEntity ttee)
    {
        AddShowString(ttee, Vector3.zero);
    }

    public void AddShowString(TutorialTextExcelEntity ttee, Vector3 position)
    {
        // Only the y of position is applied; x is always 0.
        content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, position.y);
        base.AddShowString(ttee);
        // A title of "0" or an empty title hides the title background and leaves the name label as
        // the base call cleared it.
        if (ttee.tutorialTitleName == "0" || ttee.tutorialTitleName == string.Empty)
        {
            if (titleBGImage != null)
            {
                titleBGImage.gameObject.SetActive(false);
            }
        }
        else
        {
            if (titleBGImage != null)
            {
                titleBGImage.gameObject.SetActive(true);
            }
            if (ttee.tutorialTitleNameID == 999)
            {
                titleNameText.text = DataManager.Instance.GetPlayerData.playerDBEntity.nickname;
            }
            else
            {
                titleNameText.text = ttee.tutorialTitleName;
            }
        }
        contentText.text = ttee.tutorialContent;
    }

}
