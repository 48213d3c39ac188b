/*
 * Shows one arena opponent slot. Assigning playerArenaData redraws everything: icon, name, rank
 * images, expected exp gain and the summed fight power of the opponent's defending team. Assigning
 * null fades the slot out and clears its texts. Button handlers pass the slot itself to callbacks
 * set by the owner, and holding the icon shows a tooltip until release.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

/// <summary>
/// setVisible reads the CanvasGroup on every call, so the attribute makes sure the component is
/// there.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class UI_ArenaOpponent : MonoBehaviour {
    public Image imgPlayerIcon;
    public Text txtName;
    public Text txtExp;
    public Text txtPower;
    public Image imgArenaRankBack;
    public Image imgArenaRankFront;
    public Text challengeButtonText;

    /// <summary>
    /// Both callbacks receive this slot, so one handler can serve many slots and tell them apart.
    /// </summary>
    public Action<UI_ArenaOpponent> onInformationCallback;
    public Action<UI_ArenaOpponent> onChallengeCallback;

    /// <summary>
    /// Passed to getNextArenaGainPoint, so it must be set before playerArenaData is assigned or the
    /// shown gain uses the old value.
    /// </summary>
    public int index;
    private PlayerArenaData _playerArenaData;

    public PlayerArenaData playerArenaData
    {
        get
        {
            return _playerArenaData;
        }
        set
        {
            _playerArenaData = value;
            // Null hides the slot by alpha and clears the icon and the texts; the rank images keep
            // their last sprites.
            if(_playerArenaData == null)
            {
                setVisible(false);
                imgPlayerIcon.sprite = null;
                txtName.text = string.Empty;
                txtExp.text = string.Empty;
                txtPower.text = string.Empty;
            }else{
                setVisible(true);
                Sprite playerIconSprite = ImageLoader.LoadPlayerIcon(_playerArenaData.picName);
                imgPlayerIcon.sprite = playerIconSprite;
                txtName.text = _playerArenaData.nickName;
                ArenaRankLevelData playerRankData = DataManager.Instance.GetPlayerData.playerDBEntity.arenaLevelData;
                ArenaRankLevelData otherRankData = _playerArenaData.arenaLevelData;
                // The rank badge is made from two layered sprites, a back and a front, both taken
                // from the opponent's rank level entry.
                imgArenaRankBack.sprite = ImageLoader.LoadOtherPic(otherRankData.excelEntity.picBack);
                imgArenaRankFront.sprite = ImageLoader.LoadOtherPic(otherRankData.excelEntity.picFront);
                ArenaChangeExcelEntity changeData = ArenaChangeExcelManager.Instance.getDataByDiffer(playerRankData.level,otherRankData.level);
                txtExp.text = "+" + DataManager.Instance.GetPlayerData.playerDBEntity.getNextArenaGainPoint(index,true);
                // Adds up each defending hero's fight power using the local player's data. The "0"
                // format rounds to a whole number, so 1234.6 is shown as "1235".
                float allPower = 0;
                foreach(HeroDBEntity hero in _playerArenaData.arenaDefendTeam.Keys)
                {
                    allPower += hero.getFightPower(DataManager.Instance.GetPlayerData, false);
                }
                txtPower.text = allPower.ToString("0");
                challengeButtonText.text = PanelContentExcelManager.GetContentText("Arena_Challenge");
            }
        }
    }

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    
    }
    
    /// <summary>
    /// Changes only the CanvasGroup alpha; the GameObject stays active.
    /// </summary>
    public void setVisible(bool isVisible)
    {
        if (isVisible)
        {
            GetComponent<CanvasGroup>().alpha = 1;
        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 0;
        }
    }

    public void btnOnClick_Information()
    {
        if(onInformationCallback != null)
        {
            onInformationCallback(this);
        }
    }

    public void btnOnClick_Challenge()
    {
        if(onChallengeCallback != null)
        {
            onChallengeCallback(this);
        }
    }

    /// <summary>
    /// Does nothing without opponent data. Otherwise it fills the opponent tooltip and places it
    /// against the icon, trying top, left, right and then the screen centre in that order.
    /// </summary>
    public void pointerDown_PlayerIcon(){
        if (playerArenaData == null)
        {
            return;
        }
        RectTransform rect = imgPlayerIcon.gameObject.GetComponent<RectTransform>();
        PlayerData player = DataManager.Instance.GetPlayerData;
        NewToolTipContent_ArenaOpponent content = NewToolTip.instance.getContent<NewToolTipContent_ArenaOpponent>();
        content.setData(playerArenaData);
        NewToolTip.instance.Show(rect, content, new List<ToolTipSide>() { ToolTipSide.Top, ToolTipSide.Left, ToolTipSide.Right, ToolTipSide.CenterOfScreen });

        string test = string.Empty;
        foreach(HeroDBEntity hero in playerArenaData.arenaDefendTeam.Keys)
        {
            test = string.Empty + hero.heroId+"=>";
            foreach(HeroSkillDBEntity skill in hero.getAllSkills(DataManager.Instance.GetPlayerData)){
                test = test + ", " + skill.skillId + "(" + skill.level + ")";
            }
        }
    }

    /// <summary>
    /// Closes every open tooltip, not just the one opened on pointer down.
    /// </summary>
    public void pointerUp_PlayerIcon(){
        NewToolTip.instance.closeAll();
    }
}
