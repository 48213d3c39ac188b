// The start program's part for the screens shared by all jobs: the prefabs that hold objects reached only through
// their own Instance, and what the engine's editor leaves on the hall's objects.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
	static partial void registerCommon()
	{
		// The payment pop-up holds its two pages, each reached through its own Instance.
		registerPrefab("Popup/UI_PaymentPopUp", "UI_PaymentPopUp", "UI_PaymentPopUp_VIP", "UI_PaymentPopUp_OnSale");

		// The floating chat icon that ChatCreat puts across scenes: a canvas holding the icon.
		Engine.RegisterPrefab("Prefab/FloatingChatIcon", () =>
		{
			GameObject root = new GameObject("FloatingChatIcon");
			root.AddComponent<RectTransform>();
			root.AddComponent<Canvas>();
			build(root.transform, gameType("FloatingChatIconController"), new Dictionary<Type, Component>());
			return root;
		});
	}

	static partial void layoutCommon(Component component)
	{
		// The tutorial manager's current step is the one it starts at run time; the scene holds none.
		TutorialUIManager tutorial = component as TutorialUIManager;
		if (tutorial != null)
		{
			var field = typeof(TutorialUIManager).GetField("nowTutorialUI", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			UnityEngine.Object.DestroyImmediate(((Component)field.GetValue(tutorial)).gameObject);
			field.SetValue(tutorial, null);
		}

		// The transfer code pop-up's error line, which it shows on an empty code.
		SUI_LegacyLoginPopup legacy = component as SUI_LegacyLoginPopup;
		if (legacy != null)
		{
			legacy.txtErrorCode.text = "Please enter your transfer code.";
		}
	}
}
