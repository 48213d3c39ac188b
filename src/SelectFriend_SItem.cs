/*
 * One candidate in the friend selection list. init shows the player's name, level, last-update
 * time, token icon and hero, plus the token amount that choosing this player adds. Clicking stores
 * the player and hero as the popup's current selection, then calls the team arrangement panel's
 * onClick_GO_or_GO.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;
using UnityEngine;
using UnityEngine.UI;

public class SelectFriend_SItem : MonoBehaviour {
    public Text playerName;
    public Text playerLevel;
    public Text lastUpdate;
    public Text tokenAdd;
    public Image token;
    public RealHeroObject heroObject;

    private PlayerPartialData playerData;
    private HeroDBEntity heroData;

    public void init(PlayerPartialData pd, HeroDBEntity hd) {
        playerName.text = pd.nickName;
        playerLevel.text = pd.levelData.level.ToString();
        lastUpdate.text = pd.playerFunctionTime.ToString();
        token.sprite = ImageLoader.LoadItemPic(Dorvimex.Core.Data.DataWithIDManager<ItemExcelEntity, int>
                            .Instance.GetDataByID(GameDefinitions.Instance.SELECT_FRIEND_TOKEN.itemId).itemPic);
        // Players in friendList give the SELECT_FRIEND_TOKEN quantity and others the
        // SELECT_NOTFRIEND_TOKEN quantity, while any playerKey already in usedFriendList gives +0;
        // e.g. an unused friend with quantity 10 shows "+10".
        if (DataManager.Instance.friendList.ContainsKey(pd)) {
            if (!DataManager.Instance.GetPlayerData.playerDBEntity.usedFriendList.Contains(pd.playerKey)) {
                tokenAdd.text = "+" + GameDefinitions.Instance.SELECT_FRIEND_TOKEN.quantity.ToString();
            } else {
                tokenAdd.text = "+0";
            }
        } else {
            if (!DataManager.Instance.GetPlayerData.playerDBEntity.usedFriendList.Contains(pd.playerKey)) {
                tokenAdd.text = "+" + GameDefinitions.Instance.SELECT_NOTFRIEND_TOKEN.quantity.ToString();
            } else {
                tokenAdd.text = "+0";
            }
        }

        heroObject.setData(hd);

        this.playerData = pd;
        this.heroData = hd;
    }

    public void onClick() {
        UI_SelectFriendPopUp.Instance.currentSelectPlayerData = new DorvimexTuple<PlayerPartialData, HeroDBEntity>(this.playerData, this.heroData);
        UI_TeamArrangePanel.Instance.onClick_GO_or_GO();
    }
}
