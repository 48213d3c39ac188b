/*
 * Shows one mercenary row in a list: init loads a hero icon and frame sprite, then writes the
 * income and a TimeSpan duration as text into the assigned UI fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MercenaryList : MonoBehaviour {

    public Image icon;
    public Image frame;
    public Text income;
    public Text time;
  
    public MercenaryList()
    {

    }
    public void init(string pic,string frameName,int money,TimeSpan lastedTime)
    {
        // These locals shadow the icon and frame fields, which is why the assignments below need
        // the this. prefix.
        Sprite icon,frame;
        ImageLoader.LoadHeroIconAndFrame(pic,frameName,out icon,out frame);
        this.icon.sprite = icon;
        this.frame.sprite = frame;
        this.income.text = money.ToString();
        this.time.text = lastedTime.ToString();
    }
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
