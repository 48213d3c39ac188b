/*
 * Loads decoration dialog rows from CSV and picks one to show for a player. Each row carries a
 * priority, a parsed condition map, a percent show chance and a content key that is localized on
 * demand. After the base load, the manager groups rows by priority in a dictionary sorted from
 * highest to lowest. getDialog walks those groups in that order, keeps rows whose conditions pass
 * and whose chance roll succeeds, and stops at the first group that yields any. It returns one of
 * the kept rows at random, or null if none qualify.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class DecorationDialogExcelEntity : DateTimeEventDataWithID<int>
    {
        public override int ID
        {
            get
            {
                return id;
            }
        }

        [CSVData("id", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int id { get; set; }

        [CSVData("priority", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int priority { get; set; }

        /// <summary>
        /// key:condition type
        /// </summary>
        [ProtoMember(30)]
        [CSVData("condition", Translator = "StirngToConditionDic")]
        public Dictionary<ConditionType, List<string>> condition { get; set; }

        /// <summary>
        /// Compared against an integer roll of 0 to 99 in getDialog, so it acts as a percent: 30
        /// lets rolls 0 through 29 through, which is 30 in 100. A value of 0 or less never passes
        /// the roll, and 100 or more always passes it.
        /// </summary>
        [CSVData("showChance", Translator = "StringToFloat")]
        [ProtoMember(40)]
        public float showChance { get; set; }

        /// <summary>
        /// GetContentString joins this with a decoration's picture name to form the localization
        /// key.
        /// </summary>
        [CSVData("contentId")]
        [ProtoMember(50)]
        public string contentId { get; set; }

        [ProtoMember(60)]
        [CSVData("clickAction", Translator = "StringToEnumObject", EnumType = typeof(NavigationType))]
        public NavigationType clickAction { get; set; }

        [ProtoMember(70)]
        [CSVData("clickActionParam")]
        public string clickActionParam { get; set; }

        private static string s_decorationDialogCategory = "DecorationDialogCategory";
        /// <summary>
        /// Looks up text in the DecorationDialogCategory table under the key picture name,
        /// underscore, contentId. For picName "tree" and contentId "2" the key is "tree_2", so one
        /// dialog row can give different text for each decoration.
        /// </summary>
        public string GetContentString(string decorationPicName)
		{
			return Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(s_decorationDialogCategory, decorationPicName + "_" + contentId);
        }

        /// <summary>
        /// None and Click have no case in IsConditionMeet, so an entry of either type never blocks
        /// a dialog.
        /// </summary>
        public enum ConditionType
        {
            None,
            Payment,
            /// <summary>
            /// Timespan after register
            /// </summary>
            NewUser,
            HasSystemToUnlock,
            Click,

            DayTime,
            NightTime,

			Hour
        }

        /// <summary>
        /// Translator named by the condition column's CSVData attribute. Line breaks are stripped
        /// first. Each inner list from StringToListOfStringList then becomes one entry: its first
        /// item names the ConditionType and the remaining items are kept as string parameters. An
        /// inner list is skipped if it is empty, if its first item is not a ConditionType name, or
        /// if it repeats a type already added. In each of these cases it throws inside the try, so
        /// a later duplicate never replaces the first.
        /// </summary>
        public object StirngToConditionDic(string str)
        {
            Dictionary<ConditionType, List<string>> result = new Dictionary<ConditionType, List<string>>();
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str != string.Empty && str != null)
            {
                var listOfStringList = StringToListOfStringList(str) as List<StringList>;
                foreach (var l in listOfStringList)
                {
                    try
                    {
                        // Enum.Parse with this overload is case-sensitive, so the CSV text must
                        // match the member name exactly.
                        var conditionType = (ConditionType)System.Enum.Parse(typeof(ConditionType), l.List[0]);
                        var params_ = new List<string>();
                        for (int i = 1; i < l.List.Count; i++)
                        {
                            params_.Add(l.List[i]);
                        }

                        result.Add(conditionType, params_);
                    }
                    catch (System.Exception)
                    {

                    }
                }
            }
            // An empty cell yields an empty map, which IsConditionMeet treats as no restriction.
            return result;
        }

        /// <summary>
        /// Returns true only when no entry fails. result starts true, and any failing entry sets it
        /// false without it ever being reset, so the order of entries does not change the outcome.
        /// A null map passes.
        /// </summary>
        public bool IsConditionMeet(PlayerData playerData)
        {
            bool result = true;
            if (this.condition == null)
                return true;
            foreach (var kv in this.condition)
            {
                switch (kv.Key)
                {
                    case ConditionType.Payment:
                        {
                            // Passes while the player's total purchased diamonds are at most the
                            // first parameter; with "0" only players who have bought none pass.
                            // This case and the next two read kv.Value[0], so an entry of these
                            // types with no parameter throws here.
                            if (playerData.playerDBEntity.totalPurchaseDiamond > int.Parse(kv.Value[0]))
                                result = false;
                            break;
                        }
                    case ConditionType.NewUser:
                        {
                            // Passes until the registration time plus the parsed span is exceeded.
                            // With a one-day span, a player registered at 10:00 passes up to and
                            // including 10:00 the next day.
                            var timeAfterRegister = (System.TimeSpan)this.StringToTimeSpan(kv.Value[0]);
                            if (playerData.synchronizedNowTime > playerData.playerDBEntity.registerTime + timeAfterRegister)
                                result = false;
                            break;
                        }
                    case ConditionType.HasSystemToUnlock:
                        {
                            // The parameter is a level constraint id. The entry passes only while
                            // the player's level is below that row's levelRequire, and it fails
                            // when the id is not found.
                            var levelConstraintRow = LevelConstraintExcelManager.Instance.GetDataByID(kv.Value[0]);
                            if (levelConstraintRow == null)
                                result = false;
                            else if (playerData.playerDBEntity.levelData.level >= levelConstraintRow.levelRequire)
                                result = false;
                            break;
                        }
                    case ConditionType.DayTime:
                        {
                            // Daytime is hours 6 through 16 inclusive; NightTime below is its
                            // exact complement, 17 through 23 and 0 through 5.
                            if (playerData.synchronizedNowTime.Hour > 16 || playerData.synchronizedNowTime.Hour < 6)
                                result = false;
                            break;
                        }
                    case ConditionType.NightTime:
                        {
                            if (playerData.synchronizedNowTime.Hour <= 16 && playerData.synchronizedNowTime.Hour >= 6)
                                result = false;
                            break;
                        }

					case ConditionType.Hour:
						{
							// Parameters are compared as strings against Hour.ToString(), so they
							// must be written without leading zeros: at 8:xx "8" matches but "08"
							// does not.
							if (!kv.Value.Contains(playerData.synchronizedNowTime.Hour.ToString()))
								result = false;
							break;
						}
                }
            }

            return result;
        }
    }

    public class DecorationDialogExcelManager : DataWithIDManager<DecorationDialogExcelEntity, int>
    {
        public static DecorationDialogExcelManager Instance = new DecorationDialogExcelManager();
        /// <summary>
        /// Built with DialogPriorityComparer, so Values are enumerated from the highest priority
        /// key down.
        /// </summary>
        public SortedDictionary<int, List<DecorationDialogExcelEntity>> dialogExcelPriorityDic = new SortedDictionary<int, List<DecorationDialogExcelEntity>>(new DecorationDialogExcelManager.DialogPriorityComparer());

        public class DialogPriorityComparer : IComparer<int>
        {
            /// <summary>
            /// Reverses the natural int order: keys 1, 10 and 5 are kept as 10, 5, 1.
            /// </summary>
            public int Compare(int x, int y)
            {
                if (x < y)
                    return 1;
                if (x > y)
                    return -1;
                return 0;
            }
        }

        protected override bool Init(bool forceInit = false)
        {
            bool result = base.Init(forceInit);
            if (result)
            {
                // Cleared before regrouping so that a forced reload does not add rows twice.
                this.dialogExcelPriorityDic.Clear();
                foreach (var decoration in this.GetList)
                {
                    if (!this.dialogExcelPriorityDic.ContainsKey(decoration.priority))
                    {
                        this.dialogExcelPriorityDic.Add(decoration.priority, new List<DecorationDialogExcelEntity>());
                    }
                    this.dialogExcelPriorityDic[decoration.priority].Add(decoration);
                }
            }
            return result;
        }

        /// <summary>
        /// A lower priority group is considered only when every higher group yields nothing, for
        /// example when all its conditions fail or all its rolls miss. Each passing row gets its
        /// own independent roll. The final pick is uniform among the rows kept from that one group.
        /// </summary>
        public DecorationDialogExcelEntity getDialog(PlayerData playerData)
        {
            List<DecorationDialogExcelEntity> dialogList = new List<DecorationDialogExcelEntity>();
            foreach (var dialog in this.dialogExcelPriorityDic.Values)
            {
                foreach (var entity in dialog)
                {
                    if (entity.IsConditionMeet(playerData))
                    {
                        var r = new System.Random();
                        int probability = r.Next(100);
                        if (probability < entity.showChance)
                        {
                            dialogList.Add(entity);
                        }
                    }
                }
                if (dialogList.Count > 0)
                    break;
            }

            if (dialogList.Count == 0)
                return null;
            var random = new System.Random();
            int index = random.Next(dialogList.Count);
            return dialogList[index];
        }
    }
}
