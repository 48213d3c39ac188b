// The start program's part for the campaign stages' screens: the hall's tutorial, as the hall scene holds it
// under its tutorial manager (its text boxes, reached through their own Instance, and its steps).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
	static partial void layoutStages(Component component)
	{
		TutorialUIManager tutorial = component as TutorialUIManager;
		if (tutorial == null)
		{
			return;
		}
		var made = new Dictionary<Type, Component>();
		build(tutorial.transform, gameType("TutorialSmallTextController"), made);
		build(tutorial.transform, gameType("TutorialLargeTextController"), made);

		// The extra stages' step: shown on their screen until the player leaves it, once.
		TutorialUIController step = (TutorialUIController)build(tutorial.transform, gameType("TutorialUIController"), made);
		step.conditionList = new List<TutorialCondition>
		{
			new TutorialCondition { condition = TutorialConditionEnum.NowPanelName, stringPara = new[] { PanelName.ExtraStage.ToString() } },
			new TutorialCondition { condition = TutorialConditionEnum.NeverSeen, stringPara = new[] { "TUTORIAL_EXTRA_STAGE" } },
		};
		step.uiObject = null;
		step.tutorialTextIDList = new List<string> { "Tutorial_ExtraStage" };
		step.setPlayerPrefOnceDisable = new List<string> { "TUTORIAL_EXTRA_STAGE" };
	}
}
