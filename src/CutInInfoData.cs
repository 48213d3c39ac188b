using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

/// <summary>
/// The boss's card shown with its cut-in: picture, name and title.
/// </summary>
public class CutInInfoData : MonoBehaviour
{
	public Image imgPicture;
	public Text txtName;
	public Text txtTitle;

	public void init(MonsterExcelEntity monster)
	{
		if (imgPicture != null) {
			imgPicture.sprite = ImageLoader.LoadMonsterPic(monster.picture);
		}
		if (txtName != null) {
			txtName.text = monster.getName;
		}
		if (txtTitle != null) {
			txtTitle.text = monster.characterTitle;
		}
	}
}
