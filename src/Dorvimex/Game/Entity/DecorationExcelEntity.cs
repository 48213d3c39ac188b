/*
 * Loads decoration rows from CSV. Each row gives a type, picture and prefab names, a starting
 * status, a time span after start and a diamond cost for direct unlock. After the base load
 * succeeds, the manager indexes the rows by decoration type, and getListByType reads from that
 * index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries.CSV;
namespace Dorvimex.Game.Entity
{
	[ProtoContract]
    public class DecorationExcelEntity : DateTimeEventDataWithID<int>
    {
 
        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        [ProtoMember(20)]
        [CSVData("decorationType", Translator = "StringToEnumObject", EnumType = typeof(DecorationType))]
        public DecorationType decorationType { get; set; }

        [ProtoMember(30)]
        [CSVData("picName")]
        public string picName { get; set; }

        [ProtoMember(40)]
        [CSVData("prefabName")]
        public string prefabName { get; set; }

        [ProtoMember(50)]
        [CSVData("startingStatus", Translator = "StringToEnumObject", EnumType = typeof(DecorationStartingType))]
        public DecorationStartingType startingStatus { get; set; }

        [CSVData("timeAfterStart", Translator = "StringToTimeSpan")]
        [ProtoMember(60)]
        public TimeSpan timeAfterStart { get; set; }

        [ProtoMember(70)]
        [CSVData("directlyUnlockDiamond", Translator = "StringToInt")]
        public int directlyUnlockDiamond { get; set; }

        public override int ID
        {
            get
            {
                return id;
            }
        }
    }


    public class DecorationExcelManager : DataWithIDManager<DecorationExcelEntity, int>
    {
        public static DecorationExcelManager Instance = new DecorationExcelManager();
        /// <summary>
        /// Filled only in Init; each list keeps rows in the order GetList returns them.
        /// </summary>
        public Dictionary<DecorationType, List<DecorationExcelEntity>> byDecorationTable = new Dictionary<DecorationType, List<DecorationExcelEntity>>();

        /// <summary>
        /// Builds the by-type index anew after the base load.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
            bool result = base.Init(forceInit);
            if (result)
            {
                // Clearing first keeps a forced reload from appending rows a second time to lists
                // that already hold them.
                this.byDecorationTable.Clear();
                foreach (var decoration in this.GetList)
                {
                    if (!this.byDecorationTable.ContainsKey(decoration.decorationType))
                    {
                        this.byDecorationTable.Add(decoration.decorationType, new List<DecorationExcelEntity>());
                    }
                    this.byDecorationTable[decoration.decorationType].Add(decoration);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the indexed list itself, so a caller that adds or removes items changes the
        /// index. For a type with no rows it returns a new empty list that is not stored, so
        /// changes to that list are lost.
        /// </summary>
        public List<DecorationExcelEntity> getListByType(DecorationType dType)
        {
            if (this.byDecorationTable.ContainsKey(dType))
            {
                return this.byDecorationTable[dType];
            }
            return new List<DecorationExcelEntity>();
        }
    }
}
