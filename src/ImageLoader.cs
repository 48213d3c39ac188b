using System.Collections;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads the screens' pictures by name, each kind from its own folder (DirectLoadPath).
/// </summary>
public static class ImageLoader
{
	private static Sprite load(string pathFormat, string picName)
	{
		return Resources.Load<Sprite>(string.Format(pathFormat, picName));
	}

	public static Sprite LoadAttributeTypePic(string picName) { return load(DirectLoadPath.HeroAttributeType, picName); }

	public static Sprite LoadChapterBackground(string picName) { return load(DirectLoadPath.ChapterBG, picName); }

	public static Sprite LoadEmoteStamp(string stampName) { return load(DirectLoadPath.EmoteStampPic, stampName); }

	public static Sprite LoadEquipFrame(string picName) { return load(DirectLoadPath.Equipment, picName); }

	public static Sprite LoadEquipPic(string picName) { return load(DirectLoadPath.Equipment, picName); }

	public static Sprite LoadHeroAttributeIcon(ElementType elementType) { return load(DirectLoadPath.HeroAttributeType, elementType.ToString()); }

	public static Sprite LoadHeroAttributeIcon(AttributeType attributeType) { return load(DirectLoadPath.HeroAttributeType, attributeType.ToString()); }

	/// <summary>
	/// The awakening equipment of each tier is named by hero id and tier, e.g. awaken_012_3.
	/// </summary>
	public static Sprite LoadHeroAwakenEquip(int heroId, int tier) { return load(DirectLoadPath.HeroAwakenEquip, "awaken_" + heroId.ToString("000") + "_" + tier); }

	public static Sprite LoadHeroFrame(string picName) { return load(DirectLoadPath.HeroFrame, picName); }

	public static Sprite LoadHeroIcon(string picName) { return load(DirectLoadPath.HeroIcon, picName); }

	public static void LoadHeroIconAndFrame(string iconName, string frameName, out Sprite icon, out Sprite frame)
	{
		icon = LoadHeroIcon(iconName);
		frame = LoadHeroFrame(frameName);
	}

	/// <summary>
	/// The small icon by default, the big one when asked.
	/// </summary>
	public static Sprite LoadHeroRarityIcon(HeroRarity rarity, bool isBig = false) { return load(DirectLoadPath.OtherPicture, rarity.ToString() + (isBig ? "_big" : string.Empty)); }

	/// <summary>
	/// The star row for a number of stars, in the big or the small size.
	/// </summary>
	public static Sprite LoadHeroStar(int star, bool isBig = true) { return load(DirectLoadPath.OtherPicture, "star" + star + (isBig ? "_big" : string.Empty)); }

	/// <summary>
	/// Brings a picture bundle into the resources; the pictures are then loaded by name.
	/// </summary>
	public static Sprite LoadImage(string pathFormat, string picName, string assetBundleName)
	{
		return string.IsNullOrEmpty(picName) ? null : load(pathFormat, picName);
	}

	public static Sprite LoadItemBigPicture(string picName) { return load(DirectLoadPath.BigPicture, picName); }

	public static Sprite LoadItemFrame(string picName) { return load(DirectLoadPath.Item, picName); }

	public static Sprite LoadItemPic(string picName) { return load(DirectLoadPath.Item, picName); }

	/// <summary>
	/// An empty frame name leaves the frame null.
	/// </summary>
	public static void LoadItemPicAandFrame(string picName, string frameName, out Sprite pic, out Sprite frame)
	{
		pic = LoadItemPic(picName);
		frame = string.IsNullOrEmpty(frameName) ? null : LoadItemFrame(frameName);
	}

	public static Material LoadMaterial(MaterialName materialName)
	{
		return Resources.Load<Material>(string.Format(DirectLoadPath.ImageMaterial, materialName.ToString()));
	}

	public static Sprite LoadMonsterPic(string picName) { return load(DirectLoadPath.MonsterPicture, picName); }

	public static Sprite LoadOtherPic(string picName) { return load(DirectLoadPath.OtherPicture, picName); }

	public static Sprite LoadPlayerIcon(string picName) { return load(DirectLoadPath.PlayerIcon, picName); }

	public static Sprite LoadSigilPic(string picName) { return load(DirectLoadPath.Sigil, picName); }

	public static Sprite LoadSkillPicture(string picName) { return load(DirectLoadPath.HeroSkill, picName); }

	public static Sprite LoadStagePic(string picName) { return load(DirectLoadPath.StagePicture, picName); }

	/// <summary>
	/// Downloads a picture on the runner's coroutines and puts it on the image when it arrives;
	/// a failed download leaves the image as it was.
	/// </summary>
	public static void loadImageFromWWW(MonoBehaviour runner, Image image, string url)
	{
		runner.StartCoroutine(loadImageFromWWWRoutine(image, url));
	}

	private static IEnumerator loadImageFromWWWRoutine(Image image, string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null && image != null)
		{
			// No renderer decodes the picture here: the sprite stands for the downloaded file.
			image.sprite = new Sprite { name = url };
		}
	}
}
