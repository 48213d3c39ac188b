/*
 * Maps each value of the Name enum to a string equal to its identifier, building one shared
 * dictionary on first use. GetAllNames returns that dictionary itself, and GetName looks up a
 * single entry.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UI_AsseteBundleName {
    public enum Name
	{
		UI_AB_Equipment,
		UI_AB_HeroIcon,
		UI_AB_HeroSkill,
		UI_AB_Item,
		UI_AB_BigPicture,
		UI_AB_Material,
		UI_AB_MonsterPicture,
		UI_AB_OtherPicture,
		UI_AB_PlayerIcon,
		UI_AB_StagePicture,
		UI_AB_GuildBuilding,
		UI_AB_Decoration,
		UI_AB_ChapterBG,
		UI_AB_Stamp,
		UI_AB_Sigil,
	}
	
	#region private variable
	private static Dictionary<UI_AsseteBundleName.Name,string> m_nameList = new Dictionary<UI_AsseteBundleName.Name, string>();
	#endregion
	
	#region Private Function
	private static void setNameList()
	{
		// Fills the dictionary only while it is empty, so each value is added once. For example,
		// UI_AB_Item maps to "UI_AB_Item".
		if(m_nameList.Count<=0)
		{
			foreach (UI_AsseteBundleName.Name name in System.Enum.GetValues(typeof(UI_AsseteBundleName.Name)))
			{
				m_nameList.Add(name, name.ToString());
			}
		}
	}
	#endregion
	
	#region Public function
	public static Dictionary<UI_AsseteBundleName.Name,string> GetAllNames()
	{
		setNameList ();
		return m_nameList;
	}
	
	public static string GetName(UI_AsseteBundleName.Name asseteBundleName)
	{
		setNameList ();
		if (m_nameList.ContainsKey (asseteBundleName))
			return m_nameList [asseteBundleName];
		
		// Reached only for a value outside the enum, such as an integer cast to Name.
		return string.Empty;
	}

	#endregion
}
