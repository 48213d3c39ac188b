/*
 * Holds one item slot of a merchant's stock, stored in merchant_item, tied to its MerchantDBEntity
 * by merchantKey and serialized with protobuf-net. Configuration rows come from the
 * MerchantItemsExcelManager and MerchantItemTypeExcelManager singletons on every read and are not
 * cached. soldItems is text reparsed into ItemDBEntity objects on each access; the display
 * properties use it to pick a name, picture and quantity. update overwrites contents from another
 * instance, and clone makes a shallow copy.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.SevenSouls.Utilities.Localization;


namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("merchant_item")]
    public class MerchantItemDBEntity
    {
        public MerchantItemDBEntity() { }
        [Key]
        public Int32 merchantItemKey { get; set; }
        [ForeignKey("merchantKey")]
        public MerchantDBEntity merchant { get; set; }
        public Int32 merchantKey { get; set; }

        [ProtoMember(5), Required]
        public Int32 merchantItemsId { get; set; }
        [ProtoMember(6), Required]
        public String selectItemGroup { get; set; }
        [ProtoMember(7), Required]
        public Int32 merchantItemTypeId { get; set; }

        [ProtoMember(10), Required]
        public Int32 pos { get; set; }
        [ProtoMember(20), Required]
        public String soldItems { get; set; }
        [ProtoMember(40), Required]
		public Int32 priceItemId { get; set; }
        [ProtoMember(50), Required]
        public Int32 priceItemQuantity { get; set; }
        [ProtoMember(60), Required]
        public Int32 buyCount { get; set; }
        [NotMapped]
        public Boolean isSoldOut {
           // With countOfCycle 0 or less there is no limit and this is always false. Otherwise the
           // slot is sold out once buyCount reaches countOfCycle: with 3, buyCount 3 gives true
           // and 2 gives false. ie is used without a null check, so merchantItemsId must exist in
           // the configuration.
           get {
              MerchantItemsExcelEntity ie = MerchantItemsExcelManager.Instance.GetDataByID(merchantItemsId);
              return (ie.countOfCycle > 0) && ( buyCount >= ie.countOfCycle );
           }
        } 
        [ProtoMember(80), Required]
        public DateTime lastRefreshTime { get; set; }

        [NotMapped]
        public MerchantItemTypeExcelEntity merchantItemTypeExcel
        {
            // Each read does a fresh lookup, and the display getters below read it several times
            // per call.
            get
            {
                return MerchantItemTypeExcelManager.Instance.GetDataByID(merchantItemTypeId);
            }
        }

        [NotMapped]
        public MerchantItemsExcelEntity merchantItemsExcel
        {
            get
            {
                return MerchantItemsExcelManager.Instance.GetDataByID(merchantItemsId);
            }
        }

        [NotMapped]
        private ItemDBEntity displaySoldItem
        {
            // Returns the first parsed sold item, or null when soldItems yields none.
            get
            {
                if (soldItemList.Count > 0)
                {
                    return soldItemList[0];
                }

                return null;
            }
        }

        [NotMapped]
        public String displaySoldItemName
        {
            get
            {
                // A configured display name wins and goes to Localizer.GetLocalization under
                // "MerchantSoldItemDisplayName". Only when it is null or empty does the first sold
                // item's own name apply, and with no sold items the result is empty.
                if (merchantItemTypeExcel.soldItemDisplayName == null || merchantItemTypeExcel.soldItemDisplayName == String.Empty)
                {
                    if (displaySoldItem != null)
                    {
                        return displaySoldItem.excelData.getName;
                    }
                }
                else
                {
                    return Localizer.GetLocalization("MerchantSoldItemDisplayName", merchantItemTypeExcel.soldItemDisplayName, true);
                }


                return String.Empty;
            }
        }

        [NotMapped]
        public String displaySoldItemPic
        {
            get
            {
                // Same precedence as the name: the configured picture as is, else the first sold
                // item's itemPic, else empty.
                if (merchantItemTypeExcel.soldItemDisplayPic == null || merchantItemTypeExcel.soldItemDisplayPic == String.Empty)
                {
                    if (displaySoldItem != null)
                    {
                        return displaySoldItem.excelData.itemPic;
                    }
                }
                else
                {
                    return merchantItemTypeExcel.soldItemDisplayPic;
                }

                return String.Empty;
            }
        }

        [NotMapped]
        public Int32 displaySoldItemQuantity
        {
            get
            {
                // Several sold items show as quantity 1, one item shows its own quantity, none
                // gives 0; "5:10" gives 10, while "5:10;6:2" gives 1.
                if (soldItemList.Count > 1)
                {
                    return 1;
                }

                if (soldItemList.Count > 0)
                {
                    return soldItemList[0].quantity;
                }

                return 0;
            }
        }

        [NotMapped]
        public ItemDBEntity priceItem
        {
            get
            {
                // Returns a new object per read, so edits to it do not change priceItemId or
                // priceItemQuantity.
                ItemDBEntity pi = new ItemDBEntity();
                pi.itemId = priceItemId;
                pi.quantity = priceItemQuantity;
                return pi;
            }
        }

        [NotMapped]
        public List<ItemDBEntity> soldItemList
        {
            get
            {
                // Returns a freshly parsed list; changes to it are never written back to
                // soldItems.
                return StringToItemList(soldItems);
            }
        }

        /// <summary>
        /// Turns text like "101:3;102:1" into items: id before the colon, quantity after. Entries
        /// without exactly two non-empty parts, or whose parts Convert.ToInt32 rejects or overflows
        /// on, are skipped silently, so "101:3;bad;102:x" yields only item 101 with quantity 3.
        /// </summary>
        private List<ItemDBEntity> StringToItemList(String str)
        {
            if (str == null)
                return new List<ItemDBEntity>();

            // Because line breaks are removed before the empty check, a value made only of line
            // breaks also yields an empty list.
            str = str.Replace("\n", String.Empty);
            str = str.Replace("\r", String.Empty);


            if (str == String.Empty || str == null)
                return new List<ItemDBEntity>();


            List<ItemDBEntity> itemList = new List<ItemDBEntity>();
            List<StringList> tempList = StringToListOfStringList(str);
            foreach (StringList sl in tempList)
            {
                if (sl.List.Count == 2)
                {
                    try
                    {
                        ItemDBEntity idata = new ItemDBEntity();
                        idata.itemId = Convert.ToInt32(sl.List[0]);
                        idata.quantity = Convert.ToInt32(sl.List[1]);
                        itemList.Add(idata);
                    }
                    catch (Exception)
                    {
                    }
                }
            }


            return itemList;
        }

        /// <summary>
        /// Splits on ';' into entries and each entry on ':', dropping empty pieces at both levels;
        /// "1:2;;3::4" gives [["1","2"],["3","4"]]. An entry's list is added before its parts are
        /// read, so an entry of only ':' still adds an empty list.
        /// </summary>
        private List<StringList> StringToListOfStringList(String str)
        {
            if (str == null || str == String.Empty)
            {
                return new List<StringList>();
            }

            str = str.Replace("\n", String.Empty);
            str = str.Replace("\r", String.Empty);


            List<StringList> returnValue = new List<StringList>();
            //* 分離外部陣列（字串）
            String[] tempStr = str.Split(";".ToCharArray());
            for (Int32 i = 0, tempStrLength=tempStr.Length; i < tempStrLength; i++)
            {
                if (tempStr[i].Length <= 0)
                {
                    continue;
                }

                try
                {
                    StringList stringList = new StringList();
                    stringList.List = new List<String>();
                    returnValue.Add(stringList);

                    //* 分離內部陣列
                    String[] internalStr = tempStr[i].Split(":".ToCharArray());
                    for (Int32 j = 0, internalStrLength=internalStr.Length; j < internalStrLength; j++)
                    {
                        if (internalStr[j].Length <= 0)
                        {
                            continue;
                        }

                        try
                        {
                            stringList.List.Add(internalStr[j]);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return returnValue;
        }


        /// <summary>
        /// Copies every stored value except merchantItemKey, merchantKey and merchant, so the row
        /// keeps its identity and owner while taking the other's contents, buyCount and
        /// lastRefreshTime included.
        /// </summary>
        public void update(MerchantItemDBEntity newMerchantItemDBEntity)
        {
            merchantItemsId =  newMerchantItemDBEntity.merchantItemsId;
            selectItemGroup = newMerchantItemDBEntity.selectItemGroup;
            merchantItemTypeId = newMerchantItemDBEntity.merchantItemTypeId;
            pos = newMerchantItemDBEntity.pos;
            soldItems = newMerchantItemDBEntity.soldItems;
            priceItemId = newMerchantItemDBEntity.priceItemId;
            priceItemQuantity = newMerchantItemDBEntity.priceItemQuantity;
            buyCount = newMerchantItemDBEntity.buyCount;
            lastRefreshTime = newMerchantItemDBEntity.lastRefreshTime;
        }

        /// <summary>
        /// Copies keys too, and merchant is the same reference, so original and copy share one
        /// MerchantDBEntity.
        /// </summary>
        public MerchantItemDBEntity clone()
        {
            MerchantItemDBEntity cloneObject = new MerchantItemDBEntity();

            cloneObject.merchantItemKey = merchantItemKey;
            cloneObject.merchant = merchant;
            cloneObject.merchantKey = merchantKey;
            cloneObject.merchantItemsId = merchantItemsId;
            cloneObject.selectItemGroup = selectItemGroup;
            cloneObject.merchantItemTypeId = merchantItemTypeId;
            cloneObject.pos = pos;
            cloneObject.soldItems = soldItems;
            cloneObject.priceItemId = priceItemId;
            cloneObject.priceItemQuantity = priceItemQuantity;
            cloneObject.buyCount = buyCount;
            cloneObject.lastRefreshTime = lastRefreshTime;

            return cloneObject;
        }
    }
}
