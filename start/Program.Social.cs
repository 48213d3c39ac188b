// The start program's part for the social screens: what the engine's editor leaves on their objects.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	static partial void registerSocial()
	{
	}

	static partial void layoutSocial(Component component)
	{
		// The friend pop-up's invite page is an object holding the list of the players it invited.
		UI_FriendListPopUp friends = component as UI_FriendListPopUp;
		if (friends != null && friends.inviteArea.GetComponent<InviteArea>() == null)
		{
			UI_PrefabLoader.FillFields(friends.inviteArea.AddComponent<InviteArea>());
		}

		// The hall's line that shows the newest chat message.
		UI_MainPagePanel mainPage = component as UI_MainPagePanel;
		if (mainPage != null && mainPage.singleChatMessage.Length == 0)
		{
			mainPage.singleChatMessage = new[] { child(mainPage.gameObject, "SingleChatMessage").gameObject.AddComponent<ChatSystem_QuckWindow_SItem>() };
			UI_PrefabLoader.FillFields(mainPage.singleChatMessage[0]);
		}

		// An achievement row's stars, which the finished missions of its group fill.
		NewAchievementSItem achievement = component as NewAchievementSItem;
		if (achievement != null && achievement.stars.Count == 0)
		{
			for (int i = 0; i < 3; i++)
			{
				achievement.stars.Add(child(achievement.gameObject, "Star" + i).gameObject.AddComponent<Image>());
			}
		}
	}
}
