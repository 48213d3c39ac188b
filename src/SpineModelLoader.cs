using UnityEngine;

/// <summary>
/// Finds a hero's model prefab in the hero's bundle ("&lt;model&gt;.unity3d"), where the character
/// folder under Assets/Media/Ingame/Character/ carries the model's name. Null when the bundle or
/// the prefab is missing.
/// </summary>
public static class SpineModelLoader
{
	public static GameObject LoadCharacter(string modelName)
	{
		return DorvimexAssetBundleReader.LoadAsset<GameObject>("_Character_",
			"Assets/Media/Ingame/Character/" + modelName + "/{0}.prefab", modelName + ".unity3d");
	}
}
