using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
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
		{ "Gacha_open_effect_UR", "UI_GachaOpenEffect" },
		{ "GetEquippedEffect", "UnityEngine.Animator" },
		{ "HeroGetFromItem", "EquipMaterialGetFromItem" },
		{ "HeroRaiseUpAnimationText", "UnityEngine.UI.Text" },
		{ "NormalPVPRecordAtk_SItem", "NormalPVPRecord_SItem" },
		{ "NormalPVPRecordDef_SItem", "NormalPVPRecord_SItem" },
		{ "PuzzleMask", "UnityEngine.UI.Image" },
		{ "PuzzleRankMember", "RankMember" },
		{ "RealPVPFavoriteHeros", "UI_RealPVPFavoriteHeros" },
		{ "SelectGuildIconItem", "IconPrefab" },
		{ "ShopTab", "TabButton" },
		{ "SpecialGacha", "UnityEngine.Animator" },
	};

	/// <summary>
	/// Prefabs that hold a second component of the game beside the one they are named by.
	/// </summary>
	private static readonly Dictionary<string, string> s_prefabSecondComponentNames = new Dictionary<string, string>
	{
		{ "GachaInfo_SItem", "ItemObject" },
		{ "SlotItem", "FilterButton" },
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
		GameObject built = Build(componentType).gameObject;
		string secondName;
		if (s_prefabSecondComponentNames.TryGetValue(prefabName, out secondName))
		{
			FillFields(built.AddComponent(typeof(UI_PrefabLoader).Assembly.GetType(secondName)));
		}
		return built;
	}

	public static Component Build(Type componentType)
	{
		// Built inactive, then activated whole, so its objects wake with their fields already set.
		GameObject obj = newUIObject(componentType.Name);
		obj.SetActive(false);
		Component component = Add(obj, componentType, new Dictionary<Type, Component>());
		obj.SetActive(true);
		return component;
	}

	/// <summary>
	/// Set by the program that plays the engine's part: runs on each component built here once its
	/// fields are filled (what the engine's editor set on the object).
	/// </summary>
	public static Action<Component> Laid;

	/// <summary>
	/// Adds the component to the object and fills its fields. made holds the objects one scene or
	/// prefab shares: those of a type reached through its own Instance, and the ones being built up
	/// the chain (a field of an enclosing object's type is that object).
	/// </summary>
	public static Component Add(GameObject obj, Type type, Dictionary<Type, Component> made)
	{
		Component component = obj.AddComponent(type);
		made[type] = component;
		FillFields(component, made);
		if (IsSingle(type) == false)
		{
			made.Remove(type);
		}
		if (Laid != null)
		{
			Laid(component);
		}
		return component;
	}

	private static GameObject newUIObject(string name)
	{
		GameObject obj = new GameObject(name);
		obj.AddComponent<RectTransform>();
		return obj;
	}

	/// <summary>
	/// A type of which the scene holds one object, reached through its own Instance.
	/// </summary>
	private static bool IsSingle(Type type)
	{
		foreach (MemberInfo member in type.GetMember("Instance", MemberTypes.Field | MemberTypes.Property, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly | BindingFlags.IgnoreCase))
		{
			Type memberType = member is FieldInfo ? ((FieldInfo)member).FieldType : ((PropertyInfo)member).PropertyType;
			if (memberType.IsAssignableFrom(type))
			{
				return true;
			}
		}
		return false;
	}

	public static void FillFields(Component component)
	{
		FillFields(component, new Dictionary<Type, Component>());
	}

	/// <summary>
	/// Gives each empty serialized field of the component an object of its type: a child object
	/// for a GameObject, an engine component or a game component (each field its own, but one
	/// object for a type reached through its own Instance), an empty array or list for a collection.
	/// </summary>
	public static void FillFields(Component component, Dictionary<Type, Component> made)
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
					field.SetValue(component, newChild(component, field, made).gameObject);
				}
				else if (typeof(Component).IsAssignableFrom(fieldType) && fieldType.IsAbstract == false && fieldType.Assembly == typeof(GameObject).Assembly)
				{
					field.SetValue(component, newComponent(newChild(component, field, made), fieldType, made));
				}
				else if (typeof(Component).IsAssignableFrom(fieldType) && fieldType.IsAbstract == false && fieldType.Assembly == typeof(UI_PrefabLoader).Assembly)
				{
					Component shared;
					if (made.TryGetValue(fieldType, out shared) == false && (IsSingle(fieldType) == false || (shared = live(fieldType)) == null))
					{
						GameObject child = newChild(component, field, made);
						if (IsSingle(fieldType))
						{
							child.name = fieldType.Name;
							child.transform.SetParent(component.transform.root);
						}
						shared = Add(child, fieldType, made);
					}
					field.SetValue(component, shared);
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

	/// <summary>
	/// The field's own child object, holding the components the game's code gets from it.
	/// </summary>
	private static GameObject newChild(Component component, FieldInfo field, Dictionary<Type, Component> made)
	{
		GameObject child = newUIObject(field.Name);
		child.transform.SetParent(component.transform);
		List<Type> gotten;
		if (FieldComponents().TryGetValue(field.DeclaringType.FullName + "." + field.Name, out gotten))
		{
			foreach (Type type in gotten)
			{
				if (child.GetComponent(type) == null && (type.Assembly != typeof(UI_PrefabLoader).Assembly || made.ContainsKey(type) == false))
				{
					newComponent(child, type, made);
				}
			}
		}
		return child;
	}

	private static Component newComponent(GameObject obj, Type type, Dictionary<Type, Component> made)
	{
		if (type.Assembly == typeof(UI_PrefabLoader).Assembly)
		{
			return Add(obj, type, made);
		}
		Component component = obj.GetComponent(type) ?? obj.AddComponent(type);
		UnityEngine.UI.ScrollRect scrollRect = component as UnityEngine.UI.ScrollRect;
		if (scrollRect != null && scrollRect.content == null)
		{
			scrollRect.content = (RectTransform)newUIObject("Content").transform;
			scrollRect.content.SetParent(obj.transform);
		}
		return component;
	}

	/// <summary>
	/// The object of the type that the scene already holds, if any.
	/// </summary>
	private static Component live(Type type)
	{
		UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(type);
		return found.Length > 0 ? (Component)found[0] : null;
	}

	private static Dictionary<string, List<Type>> s_fieldComponents;

	/// <summary>
	/// The engine and game components that the game's code gets from the object of a field
	/// (field.GetComponent&lt;T&gt;(), also through its gameObject or transform, or
	/// GetComponentInChildren), by "DeclaringType.field"; read once from the game's compiled code.
	/// </summary>
	private static Dictionary<string, List<Type>> FieldComponents()
	{
		if (s_fieldComponents != null)
		{
			return s_fieldComponents;
		}
		s_fieldComponents = new Dictionary<string, List<Type>>();
		var opCodes = new Dictionary<short, OpCode>();
		foreach (FieldInfo f in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			OpCode op = (OpCode)f.GetValue(null);
			opCodes[op.Value] = op;
		}
		Module module = typeof(UI_PrefabLoader).Module;
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		foreach (Type type in module.GetTypes())
		{
			var methods = new List<MethodBase>(type.GetMethods(all));
			methods.AddRange(type.GetConstructors(all));
			foreach (MethodBase method in methods)
			{
				MethodBody body = method.GetMethodBody();
				byte[] il = body != null ? body.GetILAsByteArray() : new byte[0];
				Type[] typeArgs = type.IsGenericType ? type.GetGenericArguments() : null;
				Type[] methodArgs = method.IsGenericMethod ? method.GetGenericArguments() : null;
				FieldInfo last = null;
				for (int i = 0; i < il.Length;)
				{
					OpCode op = opCodes[il[i] == 0xFE ? (short)(0xFE00 | il[i + 1]) : (short)il[i]];
					i += op.Size;
					int token = il.Length - i >= 4 ? BitConverter.ToInt32(il, i) : 0;
					FieldInfo next = null;
					try
					{
						if (op.OperandType == OperandType.InlineField)
						{
							next = module.ResolveField(token, typeArgs, methodArgs);
						}
						else if (op.OperandType == OperandType.InlineMethod && last != null)
						{
							MethodBase called = module.ResolveMethod(token, typeArgs, methodArgs);
							if (called.Name == "get_gameObject" || called.Name == "get_transform")
							{
								next = last;
							}
							else if ((called.Name == "GetComponent" || called.Name == "GetComponentInChildren") && called.IsGenericMethod)
							{
								Type gotten = called.GetGenericArguments()[0];
								string key = last.DeclaringType.FullName + "." + last.Name;
								if (gotten.IsGenericParameter == false && gotten.IsAbstract == false && typeof(Component).IsAssignableFrom(gotten))
								{
									if (s_fieldComponents.ContainsKey(key) == false)
									{
										s_fieldComponents[key] = new List<Type>();
									}
									if (s_fieldComponents[key].Contains(gotten) == false)
									{
										s_fieldComponents[key].Add(gotten);
									}
								}
							}
						}
					}
					catch (ArgumentException)
					{
					}
					last = next;
					i += operandSize(op, il, i);
				}
			}
		}
		return s_fieldComponents;
	}

	private static int operandSize(OpCode op, byte[] il, int at)
	{
		switch (op.OperandType)
		{
			case OperandType.InlineNone:
				return 0;
			case OperandType.ShortInlineBrTarget:
			case OperandType.ShortInlineI:
			case OperandType.ShortInlineVar:
				return 1;
			case OperandType.InlineVar:
				return 2;
			case OperandType.InlineI8:
			case OperandType.InlineR:
				return 8;
			case OperandType.InlineSwitch:
				return 4 + 4 * BitConverter.ToInt32(il, at);
			default:
				return 4;
		}
	}
}
