/*
 * One button in the hero selection grid. setData stores the hero id and callback, shows the hero's
 * name, and sets whether the button can be clicked. onClick reports the stored id.
 */
using System;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class SingleSelectHeroBtn : MonoBehaviour {
    private int heroId;
    private Action<int> callback;

    public Text text;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void setData(int heroId,Action<int> callback,bool isEnable)
    {
        this.heroId = heroId;
        this.callback = callback;

        // A throwaway entity is built only to look up the hero's name through its table entry.
        var heroData = new HeroDBEntity();
        heroData.heroId = heroId;
        text.text = heroData.heroExcelEntity.getName;

        // A non-interactable Button does not fire its click, so taken heroes cannot be chosen.
        GetComponent<Button>().interactable = isEnable;
    }

    public void onClick()
    {
        if(callback != null)
            callback(heroId);
    }
}
