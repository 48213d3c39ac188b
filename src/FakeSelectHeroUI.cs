/*
 * Shows a popup grid with one button per allowed hero id, where only heroes not already placed on
 * the same side are clickable, and hands the chosen id back through a callback. init must run
 * first, because it stores the target panel and the callback that onClick_SingleBtn later uses.
 * Picking a hero hides the popup before the callback runs.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;

public class FakeSelectHeroUI : MonoBehaviour {
    /// <summary>
    /// grid obj
    /// </summary>
    public GameObject gridObj;

    /// <summary>
    /// instantiate
    /// </summary>
    public GameObject prefab;

    private FakeHeroPanel curHeroPanel;
    private Action<FakeHeroPanel,int> callback;

    /// <summary>
    /// init
    /// </summary>
    /// <param name="curHeroPanel">select from</param>
    /// <param name="callback">select callback</param>
    public void init (FakeHeroPanel curHeroPanel,Action<FakeHeroPanel,int> callback) {
        this.curHeroPanel = curHeroPanel;
        this.callback = callback;

        // The set starts from every allowed id, so a repeated id in the config list counts only
        // once here.
        var selectHeroList = new HashSet<int>(GameDefinitions.Instance.fakeData_AllowHeroID);

        // remove not available
        List<SummitPVPHeroTeam> selectFrom = null;

        // The team lists are read through the SummitPVPDataPrepare singleton, so that object must
        // have run Awake before this.
        if(curHeroPanel.isAlly)
            selectFrom = SummitPVPDataPrepare.Instance.allyHeroTeam;
        else
            selectFrom = SummitPVPDataPrepare.Instance.enemyHeroTeam;

        foreach (SummitPVPHeroTeam heroTeam in selectFrom) {
            foreach (FakeHeroPanel heroPanelData in heroTeam.heroes) {
                if(selectHeroList.Contains(heroPanelData.heroData.heroId))
                {
                    selectHeroList.Remove(heroPanelData.heroData.heroId);
                }
            }   
        }

        // add back current
        if (!selectHeroList.Contains(curHeroPanel.heroData.heroId)) {
            // The panel being changed is itself on a team, so its own id was just removed above;
            // adding it back lets the user keep the same hero.
            selectHeroList.Add(curHeroPanel.heroData.heroId);
        }

        // clear obj in grid
        foreach (Transform t in gridObj.transform) {
            // Destroy is deferred to the end of the frame, so removing children while iterating
            // the transform does not disturb this loop.
            Destroy(t.gameObject);
        }

        // This loops over the config list rather than the set, so buttons keep config order and
        // taken heroes still appear, only disabled.
        foreach (int id in GameDefinitions.Instance.fakeData_AllowHeroID) {
            GameObject obj = Instantiate(prefab) as GameObject;
            obj.transform.SetParent(gridObj.transform);
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<SingleSelectHeroBtn>().setData(id,onClick_SingleBtn,selectHeroList.Contains(id));
        }

    }

    /// <summary>
    /// user select a hero
    /// </summary>
    /// <param name="heroId"></param>
    private void onClick_SingleBtn(int heroId){
        // The popup hides even when no callback was given.
        gameObject.SetActive(false);
        if(callback != null)
            callback(curHeroPanel,heroId);
    }
}
