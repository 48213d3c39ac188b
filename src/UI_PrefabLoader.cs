using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Makes the screens' pieces from their prefab names and keeps track of what each screen type
/// loaded. There are no prefabs here, so a piece is built as an object carrying the component whose
/// class has the prefab's name (a bare object when no class has it), with its empty serialized
/// references filled by child objects of their types.
/// </summary>
public class UI_PrefabLoader
{
	private static UI_PrefabLoader m_instance;
	public static UI_PrefabLoader Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new UI_PrefabLoader();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// The prefabs whose component has another name than the prefab.
	/// </summary>
	private static readonly Dictionary<string, string> s_prefabComponentNames = new Dictionary<string, string>
	{
		{ "AwakenItemObject", "AwakenMaterialObject" },
		{ "CampaignStageBlock", "NewCampaignStageBlock" },
		{ "CampaignStarAnimation", "CampaignStarAnimation_SItem" },
		{ "ChatSystem_PopUpPanelGeneral_SItem", "ChatSystem_PopUpPanel_SItem" },
		{ "ChatSystem_QuickWindow_SItem", "ChatSystem_QuckWindow_SItem" },
		{ "DailyBonusItem", "SignInItem" },
		{ "FeedExpItem", "ExpItemObject" },
		{ "FriendListAcceptSItem", "FriendListSItem" },
		{ "InvitedListSItem", "FriendListSItem" },
		{ "GachaCard", "GachaCardSItem" },
		{ "GachaInfo_SItem", "GachaInfoSItem" },
		{ "GetEquippedEffect", "UnityEngine.Animator" },
		{ "HeroGetFromItem", "EquipMaterialGetFromItem" },
		{ "HeroRaiseUpAnimationText", "UnityEngine.UI.Text" },
		{ "NormalPVPRecordAtk_SItem", "NormalPVPRecord_SItem" },
		{ "NormalPVPRecordDef_SItem", "NormalPVPRecord_SItem" },
		{ "RealPVPFavoriteHeros", "UI_RealPVPFavoriteHeros" },
		{ "SelectGuildIconItem", "IconPrefab" },
		{ "ShopTab", "TabButton" },
		{ "SpecialGacha", "UnityEngine.Animator" },
	};

	/// <summary>
	/// The objects loaded for each owner type, until that owner hides.
	/// </summary>
	private Dictionary<Type, List<GameObject>> m_loadedObjects = new Dictionary<Type, List<GameObject>>();

	public void Initialize()
	{
		m_loadedObjects.Clear();
	}

	public void changeSceneClear()
	{
		m_loadedObjects.Clear();
	}

	public static GameObject Load(PrefabName prefabName, GameObject parent, Type ownerType)
	{
		return Load(prefabName.ToString(), parent, ownerType);
	}

	public static T Load<T>(GameObject parent, Type ownerType) where T : Component
	{
		return Load(typeof(T).ToString(), parent, ownerType).GetComponent<T>();
	}

	public static GameObject Load(string prefabName, GameObject parent, Type ownerType)
	{
		GameObject obj = Build(prefabName);
		if (parent != null)
		{
			obj.transform.SetParent(parent.transform);
		}
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;

		List<GameObject> loaded;
		if (Instance.m_loadedObjects.TryGetValue(ownerType, out loaded) == false)
		{
			loaded = new List<GameObject>();
			Instance.m_loadedObjects.Add(ownerType, loaded);
		}
		loaded.Add(obj);
		return obj;
	}

	public static void DestroyGameObject(GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		obj.transform.SetParent(null);
		GameObject.Destroy(obj);
	}

	/// <summary>
	/// The owner's pieces stay with their parents; the loader only forgets them.
	/// </summary>
	public static void returnAllObjectWhenHide(Type ownerType)
	{
		Instance.m_loadedObjects.Remove(ownerType);
	}

	public static GameObject getMainUI_BG(string prefabName)
	{
		return Build(prefabName);
	}

	public static GameObject getMainUI_Char(string prefabName)
	{
		return Build(prefabName);
	}

	/// <summary>
	/// Builds the object of a prefab name: the prefab's component (by default the game's class of
	/// the same name), with empty GameObject and engine component fields filled.
	/// </summary>
	public static GameObject Build(string prefabName)
	{
		string componentName;
		if (s_prefabComponentNames.TryGetValue(prefabName, out componentName) == false)
		{
			componentName = prefabName;
		}
		Type componentType = typeof(UI_PrefabLoader).Assembly.GetType(componentName) ?? typeof(GameObject).Assembly.GetType(componentName);
		if (componentType == null || componentType.IsAbstract || typeof(Component).IsAssignableFrom(componentType) == false)
		{
			return newUIObject(prefabName);
		}
		return Build(componentType).gameObject;
	}

	public static Component Build(Type componentType)
	{
		GameObject obj = newUIObject(componentType.Name);
		Component component = obj.AddComponent(componentType);
		FillFields(component);
		return component;
	}

	private static GameObject newUIObject(string name)
	{
		GameObject obj = new GameObject(name);
		obj.AddComponent<RectTransform>();
		return obj;
	}

	/// <summary>
	/// Gives each empty serialized field of the component an object of its type: a child object
	/// for a GameObject or an engine component, an empty array or list for a collection.
	/// </summary>
	public static void FillFields(Component component)
	{
		for (Type t = component.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.IsInitOnly || field.IsNotSerialized || (field.IsPublic == false && field.IsDefined(typeof(SerializeField), true) == false))
				{
					continue;
				}
				object value = field.GetValue(component);
				if (value != null && (value is UnityEngine.Object == false || (UnityEngine.Object)value))
				{
					continue;
				}
				Type fieldType = field.FieldType;
				if (fieldType == typeof(GameObject))
				{
					GameObject child = newUIObject(field.Name);
					child.transform.SetParent(component.transform);
					field.SetValue(component, child);
				}
				else if (typeof(Component).IsAssignableFrom(fieldType) && fieldType.IsAbstract == false && fieldType.Assembly == typeof(GameObject).Assembly)
				{
					GameObject child = newUIObject(field.Name);
					child.transform.SetParent(component.transform);
					field.SetValue(component, fieldType == typeof(Transform) || fieldType == typeof(RectTransform) ? child.transform : child.AddComponent(fieldType));
				}
				else if (fieldType.IsArray)
				{
					field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
				}
				else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
				{
					field.SetValue(component, Activator.CreateInstance(fieldType));
				}
			}
		}
	}
}
