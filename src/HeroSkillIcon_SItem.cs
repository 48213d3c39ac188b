using UnityEngine;
using UnityEngine.UI;

public class HeroSkillIcon_SItem : ScrollViewSingleItem 
{
	public Image Icon;

	//Unity Function
	void Awake () 
	{

	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Keeps the current sprite when the new sprite or the Icon reference is null.
	/// </summary>
	public void SetParameter(Sprite _icon)
	{
		if (Icon != null && _icon != null)
		{
			Icon.sprite = _icon;
		}
	}

}
