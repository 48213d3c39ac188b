/*
 * Database row of the item table that holds a player's stock of one item as a whole quantity plus
 * a fractional quantityPoint. The item's table row, enchant level and display text are derived
 * lazily and cached. Setting itemId or enchantValue drops all three caches, so they are rebuilt on
 * the next read. multiplyRatio and refreshQuantityAndPoint convert between points and whole items
 * using GameDefinitions' QUANTITY_POINT_TO_BECOME_ITEM.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [Table("item")]
    [ProtoContract]
    public class ItemDBEntity
    {
        #region DB Entity Relationship

        [Key]
        public int itemKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }

        [NotMapped]
        private int _itemId;

        [ProtoMember(10)]
        [Required]
        public int itemId
        {
            get
            {
                return _itemId;
            }

            set
            {
                _itemId = value;
                _excelData = null;
                _enchantLevelData = null;
                _displayStringList = null;
            }
        }

        #endregion

        #region Property For Save Data

        [Required]
        public int playerKey { get; set; }

        [ProtoMember(20)]
        [Required]
        public int quantity { get; set; }

        [ProtoMember(30)]
        [Required]
        public float quantityPoint { get; set; }

        #endregion

        /// <summary>
        /// Neither mapped to a column nor a protobuf member, so the enchant value lives only in
        /// memory.
        /// </summary>
        [NotMapped]
        private int _enchantValue;
        [NotMapped]
        private EquipLevelExpData _enchantLevelData;

        [NotMapped]
        public int enchantValue
        {
            get
            {
                return _enchantValue;
            }

            set
            {
                this._enchantValue = value;
                this._excelData = null;
                this._enchantLevelData = null;
                this._displayStringList = null;
            }

        }

        [NotMapped]
        public EquipLevelExpData enchantLevelData
        {
            get
            {
                if (this._enchantLevelData == null)
                {
                    // Looked up from both the item's table row and the enchant value, so both must
                    // be current. The setters clear this cache for that reason.
                    this._enchantLevelData = EquipRankExcelManager.Instance.getEnchantLevel(this.excelData, this.enchantValue);
                }

                return this._enchantLevelData;
            }
        }


        [NotMapped]
        private ItemExcelEntity _excelData;
        [NotMapped]
        public ItemExcelEntity excelData
        {
            get
            {
                if (this._excelData == null)
                {
                    this._excelData = ItemExcelManager.Instance.GetDataByID(this.itemId);
                }

                return _excelData;
            }
        }

        [NotMapped]
        private List<string> _displayStringList;

        [NotMapped]
        public List<string> getDisplayStringList
        {
            get
            {
                // Stays null while no table row exists for itemId.
                if (_displayStringList == null && excelData != null)
                {
                    this._displayStringList = this.excelData.getFinalDisplayTextList(this.enchantValue);
                }

                return _displayStringList;
            }
        }

        [NotMapped]
        public string getDisplayString
        {
            get
            {
                return ItemDisplayTextManager.Instance.combineDisplayStringList(this.getDisplayStringList);
            }
        }

        public ItemDBEntity()
        {

        }

        public ItemDBEntity(int itemId, int quantity = 0, float quantityPoint = 0)
        {
            this.itemId = itemId;
            this.quantity = quantity;
            this.quantityPoint = quantityPoint;
        }

        /// <summary>
        /// ratio is a percentage. All whole items are turned into points, the points are scaled by
        /// ratio/100, and the result is split back into items. With constant C, quantity 3,
        /// quantityPoint 0.5C and ratio 150: points become 3.5C, then 5.25C, leaving quantity 5 and
        /// 0.25C.
        /// </summary>
        public void multiplyRatio(float ratio)
        {
            this.quantityPoint += this.quantity * GameDefinitions.Instance.QUANTITY_POINT_TO_BECOME_ITEM;
            this.quantity = 0;

            this.quantityPoint *= ratio * 0.01f;

            refreshQuantityAndPoint();
        }

        public int refreshQuantityAndPoint()
        {
            // Moves whole multiples of the constant from points into quantity and keeps the
            // remainder as points. Returns how many items were added; quantity is increased, not
            // replaced.
            int newQuantityValue = (int)Math.Floor(quantityPoint / GameDefinitions.Instance.QUANTITY_POINT_TO_BECOME_ITEM);
            quantityPoint = quantityPoint % GameDefinitions.Instance.QUANTITY_POINT_TO_BECOME_ITEM;
            quantity += newQuantityValue;

            return newQuantityValue;
        }

        public override string ToString()
        {
            // Reading enchantLevelData, excelData and getDisplayString here triggers their lazy
            // loads.
            return string.Format("[ItemDBEntity: id={0}, player={1}, playerId={2}, itemId={3}, quantity={4}, quantityPoint={5},, enchantValue={6}, enchantLevelData={7}, excelData={8}, getDisplayString={9}]", itemKey, player, playerKey, itemId, quantity, quantityPoint, enchantValue, enchantLevelData, excelData, getDisplayString);
        }
    }
}
