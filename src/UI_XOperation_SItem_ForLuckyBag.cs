/*
 * Builds a list entry for a weighted gift out of its database record. It checks whether the gift
 * also belongs to the puzzle event currently working on the player's server. It then wraps the
 * gift in a synthetic WeightedGift event so the base entry can handle it, and picks the main icon
 * from the gift's item. Finally it sets the name, discount label, countdown, puzzle marker and
 * sold-out marker.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_XOperation_SItem_ForLuckyBag : UI_XOperation_SItem
{
    public Image LuckyBagMainImg;
    public Text LuckyBagName;

    public GameObject canGetPuzzlePic;
    public MilkGiftTimer milkTimer;

    public GameObject spPriceObj;
    public Text spPriceText;

    public GameObject soldOutObj;

    public DorvimexTuple<Sprite, Sprite, Sprite, string> dataTuple = new DorvimexTuple<Sprite, Sprite, Sprite, string>();

    /// <summary>
    /// Requires spPriceText, spPriceObj, LuckyBagMainImg, LuckyBagName, milkTimer and
    /// canGetPuzzlePic to be assigned; only soldOutObj is checked for null.
    /// </summary>
    public void setData(WeightedGiftDBEntity wGiftDbData, System.Action<UI_XOperation_SItem> callback)
    {
        if (wGiftDbData.excelData.showDiscount != string.Empty)
        {
            spPriceText.text = wGiftDbData.excelData.showDiscount;
            spPriceObj.SetActive(true);
        }
        else
        {
            spPriceObj.SetActive(false);
        }

        var playerData = DataManager.Instance.GetPlayerData;
        // Only the first working puzzle event at the synchronized server time is consulted; when
        // there is none, the puzzle marker stays off.
        var puzzleXOP = XOperationBaseManager.Instance.GetFirstWorkXOPByType(XOpeartionType.Puzzle, playerData.playerDBEntity.serverId, playerData.synchronizedNowTime);

        bool isInPuzzleWeight = false;
        List<int> inPuzzleGet = new List<int>();
        if (puzzleXOP != null)
        {
            Dictionary<int, Dorvimex.Game.XOperation.XOperation_WeightedGift> puzzleWGiftXOPIDs;
            XOperation_WeightedGiftManager.Instance.byOperationTable.TryGetValue(puzzleXOP.generator_key, out puzzleWGiftXOPIDs);

            if (puzzleWGiftXOPIDs != null)
            {
                // Compares the gift id with each weighted gift key listed under that puzzle event;
                // one match is enough to show the marker.
                foreach (var kv in puzzleWGiftXOPIDs)
                {
                    if ((int)wGiftDbData.weightedGiftId == (int)kv.Key)
                    {
                        isInPuzzleWeight = true;
                        break;
                    }
                }
            }
        }

        // The synthetic event keeps the gift id as text in leftPic, the form the milk gift entry
        // parses back to find the gift record. Its key is the gift key plus 100000, so giftKey 7
        // gives key 100007.
        var luckyBagXOP = new XOperationBase()
        {
            xOperationGenerator = new XOperationGenerator()
            {
                opeationType = XOpeartionType.WeightedGift,
                pic = GameDefinitions.Instance.DATABASE_EMPTY_STRING,
                leftPic = ((int)wGiftDbData.weightedGiftId).ToString(),
                strName = wGiftDbData.excelData.getName,
                strDesc = GameDefinitions.Instance.DATABASE_EMPTY_STRING,
                strConstraintList = GameDefinitions.Instance.DATABASE_EMPTY_STRING,
                strDisplayConstraintList = GameDefinitions.Instance.DATABASE_EMPTY_STRING,
                key = (int)wGiftDbData.giftKey + 100000,
                isDisplayTime = true
            },
            strWorkingTimeJudger = GameDefinitions.Instance.DATABASE_EMPTY_STRING,
            strDisplayTimeJudger = GameDefinitions.Instance.DATABASE_EMPTY_STRING,
            key = (int)wGiftDbData.giftKey + 100000,
            isEnable = true
        };

        luckyBagXOP.resetAll();
        var dataTuple = new DorvimexTuple<Sprite, Sprite, Sprite, string>();

        var ItemInGift = wGiftDbData.targetItem;
        var itemDB = new Dorvimex.Game.Entity.ItemDBEntity((int)ItemInGift.itemId, ItemInGift.quantity);
        var itemExcel = itemDB.excelData;

        dataTuple.item4 = wGiftDbData.excelData.getName;

        HeroExcelEntity heroExcelData;
        HeroRankExcelEntity rankExcelData;

        // Soul-gem items show the hero's portrait, rarity icon and element icon, with the hero id
        // read from the attribute's base value; any other item shows only its item picture. A
        // missing hero or rank-1 entry leaves that sprite null.
        if (itemExcel != null && itemExcel.itemAttributes != null && itemExcel.itemAttributes.ContainsKey(Dorvimex.Game.Utilities.AttributeType.ItemHeroSoulGem))
        {
            int heroID = itemExcel.itemAttributes[Dorvimex.Game.Utilities.AttributeType.ItemHeroSoulGem].baseValue;
            heroExcelData = HeroExcelManager.Instance.GetDataByID(heroID);

            if (heroExcelData != null)
            {
                dataTuple.item2 = ImageLoader.LoadHeroRarityIcon(heroExcelData.heroRarity, true);
                dataTuple.item3 = ImageLoader.LoadHeroAttributeIcon(heroExcelData.elementType);
            }

            rankExcelData = Dorvimex.Game.Entity.HeroRankExcelManager.Instance.getHeroRankEntity(heroID, 1);

            if (rankExcelData != null)
            {
                dataTuple.item1 = ImageLoader.LoadPlayerIcon(rankExcelData.heroPic);
            }
        }
        else
        {
            dataTuple.item1 = ImageLoader.LoadItemPic(itemExcel.itemPic);
        }

        // Runs the base setup with the synthetic event, which also feeds the optional base timer
        // and the reminder; the local tuple then replaces the dataTuple field.
        setData(luckyBagXOP, callback);
        this.onClickSItem_Callback = callback;
        this.dataTuple = dataTuple;
        LuckyBagMainImg.sprite = dataTuple.item1;

        if (dataTuple.item4 != null)
        {
            LuckyBagName.text = dataTuple.item4;
        }
        else
        {
            LuckyBagName.text = string.Empty;
        }

        milkTimer.SetData(wGiftDbData);

        canGetPuzzlePic.SetActive(isInPuzzleWeight);

        if (soldOutObj != null)
        {
            // Shown once the bought amount reaches the buy limit; for example, 3 bought with a
            // limit of 3 shows it.
            soldOutObj.SetActive((int)wGiftDbData.alreadyBuyAmount >= (int)wGiftDbData.excelData.buyLimit);
        }
    }
}
