/*
 * Guardian chest configuration made of groups and their ordered sub-steps, both loaded from CSV. A
 * group row holds a display item, a base recharge time and a localized name. A sub row, identified
 * by group and sub id, holds a mission requirement plus the items and ratio range it grants.
 * GuardianChestSubExcelManager indexes the sub rows by group and then by sub id once its base Init
 * succeeds. The group row queries that index through the singleton to work out which steps a
 * player has completed; before the index is built it finds no steps and returns null for both. The
 * group row also scales its recharge time by the player's VIP ratio.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class GuardianChestGroupExcelEntity : DateTimeEventDataWithID<int>
    {
        public GuardianChestGroupExcelEntity()
            : base()
        {
        }

        public override int ID
        {
            get
            {
                return groupId;
            }
        }

        [CSVData("groupId", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int groupId
        {
            get;
            set;
        }

        [CSVData("displayItemId", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int displayItemId
        {
            get;
            set;
        }

        [ProtoMember(30)]
        [CSVData("rechargeBaseTime", Translator = "StringToTimeSpan")]
        public TimeSpan rechargeBaseTime
        {
            get;
            set;
        }

        static string s_GuardianChestNameCategory = "GuardianChestNameCategory";
        [NotMapped]
        public string getName
        {
            get
            {
                // The name text comes from the localization category above, with the group id as
                // the key.
                return Localizer.GetLocalization(s_GuardianChestNameCategory, groupId.ToString(), true);
            }
        }

        /// <summary>
        /// Walks the group's steps in ascending sub id. current becomes the last step in an
        /// unbroken run of completed steps from the start, and the walk stops at the first unmet
        /// requirement, so a completed step after a gap is ignored. next is looked up at
        /// current.subId + 1, or at sub id 1 when nothing is complete, and stays null if that sub
        /// id is absent. Example: steps 1, 2 and 3 with 1 and 2 met give current 2 and next 3; with
        /// all three met, next is null.
        /// </summary>
        public void getCurrentAndNextSubExcel(PlayerData playerData, out GuardianChestSubExcelEntity current, out GuardianChestSubExcelEntity next)
        {
            current = null;
            next = null;

            var subTable = GuardianChestSubExcelManager.Instance.getOneGroup(groupId);
            MissionRecordDBEntity missionRecordDBEntity = new MissionRecordDBEntity();
            foreach (var item in subTable)
            {
                var subProgress = missionRecordDBEntity.getCurrentProgress(playerData, item.Value.missionRequireType, item.Value.requireParams, item.Value.requireCount);
                // A step counts as complete when the first progress value reaches the second.
                if (subProgress.item1 >= subProgress.item2)
                {
                    current = item.Value;
                }
                else
                {
                    break;
                }
            }
            int next_index = 1;
            if (current != null)
            {
                next_index = current.subId + 1;
            }
            if (subTable.ContainsKey(next_index))
            {
                next = subTable[next_index];
            }
        }

        /// <summary>
        /// Treats the VIP ratio as a percentage of the base time. Example: a base of 3600 seconds
        /// with a ratio of 80 gives 3600 * 0.01 * 80 = 2880 seconds.
        /// </summary>
        public TimeSpan getTimeSpanAffectByVIP(PlayerData playerData)
        {
            VIPLevelData vipModel = playerData.playerDBEntity.VIPLevelData;
            float ratio = vipModel.vipExcelData.guardianChestRechargeRatio;
            double seconds = rechargeBaseTime.TotalSeconds;
            seconds *= 0.01;
            seconds *= ratio;
            // Floors the result to whole seconds, and the cast to int limits it to the int range.
            TimeSpan result = new TimeSpan(0, 0, 0, (int)Math.Floor(seconds));
            return result;
        }
    }
    public class GuardianChestGroupExcelManager : DataWithIDManager<GuardianChestGroupExcelEntity, int>
    {
    }

    [ProtoContract]
    public class GuardianChestSubExcelEntity : DataWithID<string>
    {
        public GuardianChestSubExcelEntity()
            : base()
        {
        }

        /// <summary>
        /// Uses a composite key such as "3_2" for group 3, sub id 2, so sub ids may repeat across
        /// groups.
        /// </summary>
        public override string ID
        {
            get
            {
                return groupId + "_" + subId;
            }
        }

        [ProtoMember(10)]
        [CSVData("groupId", Translator = "StringToInt")]
        public int groupId
        {
            get;
            set;
        }

        [ProtoMember(20)]
        [CSVData("subId", Translator = "StringToInt")]
        public int subId
        {
            get;
            set;
        }

        [ProtoMember(30)]
        [CSVData("missionRequireType", Translator = "StringToEnumObject",
            EnumType = typeof(MissionRequireType))]
        public MissionRequireType missionRequireType
        {
            get;
            set;
        }

        [ProtoMember(40)]
        [CSVData("requireParams", Translator = "StringToStringList")]
        public List<string> requireParams
        {
            get;
            set;
        }

        [CSVData("requireCount", Translator = "StringToInt")]
        [ProtoMember(50)]
        public int requireCount
        {
            get;
            set;
        }

        [ProtoMember(60)]
        [CSVData("gainItemList", Translator = "StringToItemList")]
        public List<ItemDBEntity> gainItemList
        {
            get;
            set;
        }

        [ProtoMember(70)]
        [CSVData("gainItemRatio", Translator = "StringToFloatRange")]
        public FloatRange gainItemRatio
        {
            get;
            set;
        }

        /// <summary>
        /// Uses the same cell format as the other item lists. Line breaks are stripped, an empty
        /// cell gives an empty list, only two-entry groups become items, and groups that fail
        /// conversion are skipped.
        /// </summary>
        public object StringToItemList(string str)
        {
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);

            if (str == string.Empty || str == null)
            {
                return new List<ItemDBEntity>();
            }

            List<ItemDBEntity> itemList = new List<ItemDBEntity>();

            List<StringList> splitStrings = (List<StringList>)StringToListOfStringList(str);

            foreach (StringList stringList in splitStrings)
            {
                if (stringList.List.Count == 2)
                {
                    try
                    {

                        ItemDBEntity item = new ItemDBEntity();
                        item.itemId = Convert.ToInt32(stringList.List[0]);
                        item.quantity = Convert.ToInt32(stringList.List[1]);

                        itemList.Add(item);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return itemList;
        }
    }

    public class GuardianChestSubExcelManager : DataWithIDManager<GuardianChestSubExcelEntity, string>
    {
        //group- subid- GuardianChestSubExcelEntity
        public Dictionary<int, SortedDictionary<int, GuardianChestSubExcelEntity>> groupSubTable = new Dictionary<int, SortedDictionary<int, GuardianChestSubExcelEntity>>();
        /// <summary>
        /// Runs the base load first and builds the group index only when it reports success. A
        /// later row with the same group and sub id replaces the earlier one in the index.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
            var init = base.Init(forceInit);
            if (init)
            {
                foreach (var item in m_list)
                {
                    if (!groupSubTable.ContainsKey(item.groupId))
                    {
                        groupSubTable.Add(item.groupId, new SortedDictionary<int, GuardianChestSubExcelEntity>());
                    }
                    groupSubTable[item.groupId][item.subId] = item;
                }
            }
            return init;
        }

        public static GuardianChestSubExcelManager Instance = new GuardianChestSubExcelManager();
        /// <summary>
        /// An unknown group gets a new empty dictionary, so callers can iterate without a null
        /// check. For a known group, the shared index dictionary itself is returned, so changes to
        /// it alter the index.
        /// </summary>
        public SortedDictionary<int, GuardianChestSubExcelEntity> getOneGroup(int groupId)
        {
            if (groupSubTable.ContainsKey(groupId))
            {
                return groupSubTable[groupId];
            }
            return new SortedDictionary<int, GuardianChestSubExcelEntity>();
        }
    }
}
