/*
 * Defines player constraint rows read from CSV and protobuf, and checks them against a player's
 * data. Each row stores a constraint type and its parameters as strings. It turns those strings
 * into cached integers when first needed, builds localized display text, and builds a
 * DateTimeJudger window for the two types that count from registration time. The manager looks up
 * each id with GetDataByID and tests level, VIP level or time since registration. The list
 * overload stops at the first result that is not a general success. Each single-id check also
 * stores the row it fetched in the shared public field constraint.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class ConstraintExcelEntity : DataWithID<string>
    {
        /// <summary>
        /// Category key for localization; the text key inside this category is the constraint
        /// type's name.
        /// </summary>
        public static string s_ConstraintDisplayCategory = "ConstraintDisplayCategory";
        public override string ID
        {
            get
            {
                return id;
            }
        }

        [CSVData("id")]
        [ProtoMember(10)]
        public string id { get; set; }

        [CSVData("constraintType", Translator = "StringToEnumObject", EnumType = typeof(ConstrinatType))]
        [ProtoMember(20)]
        public ConstrinatType constraintType { get; set; }

        [CSVData("constraintParams",Translator = "StringToStringList")]
        [ProtoMember(30)]
        public List<string> constraintParams { get; set; }

        private List<int> _intParams;
        /// <summary>
        /// Built once, on the first read, from constraintParams, and cached from then on. Any entry
        /// that int.Parse rejects becomes 0, so ["5","abc"] gives [5, 0] and keeps the same
        /// positions. If constraintParams is null, the foreach throws.
        /// </summary>
        public List<int> intParams
        {
            get
            {
                if (_intParams == null)
                {
                    _intParams = new List<int>();
                    foreach (string str in constraintParams)
                    {
                        try
                        {
                            int x = int.Parse(str);
                            _intParams.Add(x);
                        }
                        catch
                        {
                            _intParams.Add(0);
                        }
                    }
                }
                return _intParams;
            }
        }


        /// <summary>
        /// Returns an empty string for None. Otherwise it takes the localized template for the type
        /// name and fills {0}, {1}, … with the raw string parameters in order.
        /// </summary>
        public string getDisplayText(PlayerData playerData)
        {
            if (this.constraintType == ConstrinatType.None)
            {
                return string.Empty;
            }

            string displayText = Localizer.GetLocalization(s_ConstraintDisplayCategory, this.constraintType.ToString(), true);
            displayText = string.Format(displayText, this.constraintParams.ToArray());


            return displayText;
        }


        /// <summary>
        /// True only for the two types that count from registration, which are the ones
        /// getDateTimeJudger turns into a one-time window.
        /// </summary>
        public bool isTimeIssue
        {
            get
            {
                if (this.constraintType == ConstrinatType.FromRegisterByHour || this.constraintType == ConstrinatType.FromRegisterRangeByHour)
                {
                    return true;
                }
                return false;
            }
        }
        
        /// <summary>
        /// For FromRegisterByHour with intParams [24], the window opens at registerTime and closes
        /// 24 hours later. For FromRegisterRangeByHour with [24, 48], it runs from registerTime+24h
        /// to registerTime+48h. Every other type gets an always-open judger.
        /// </summary>
        public DateTimeJudger getDateTimeJudger(PlayerData playerData)
        {
            DateTimeJudger result = new DateTimeJudger();
            if (this.constraintType == ConstrinatType.FromRegisterByHour)
            {
                string str = "Open:OneTime:{0}:0-0-0-0;Close:OneTime:{1}:0-0-0-0";
                DateTime open = playerData.playerDBEntity.registerTime;
                DateTime close = playerData.playerDBEntity.registerTime.AddHours(this.intParams[0]);
                // The time part uses hyphens instead of colons, because colons already separate
                // the fields of this spec string.
                result = DateTimeJudger.convert(string.Format(str, open.ToString("yyyy-MM-dd HH-mm-ss"), close.ToString("yyyy-MM-dd HH-mm-ss")));

            }
            else if(this.constraintType == ConstrinatType.FromRegisterRangeByHour)
            {
                string str = "Open:OneTime:{0}:0-0-0-0;Close:OneTime:{1}:0-0-0-0";
                DateTime open = playerData.playerDBEntity.registerTime.AddHours(this.intParams[0]);
                DateTime close = playerData.playerDBEntity.registerTime.AddHours(this.intParams[1]);
                result = DateTimeJudger.convert(string.Format(str, open.ToString("yyyy-MM-dd HH-mm-ss"), close.ToString("yyyy-MM-dd HH-mm-ss")));
            }
            else
            {
                result = DateTimeJudger.convert("AlwaysOpen");
            }
            return result;
        }

    }

    public class ConstraintExcelManager:DataWithIDManager<ConstraintExcelEntity,string>
    {
        /// <summary>
        /// Shared instance through which callers reach the loaded constraint table.
        /// </summary>
        public static ConstraintExcelManager Instance = new ConstraintExcelManager();

        /// <summary>
        /// Overwritten by every single-id isAvalible call with the row it looked up, which is null
        /// if the lookup found nothing.
        /// </summary>
        public ConstraintExcelEntity constraint;

        /// <summary>
        /// Checks ids in list order and returns the first code that is not a general success. An
        /// empty list returns Success.
        /// </summary>
        public GameOPResultCode isAvalible(List<string> constraintIds, PlayerData playerData)
        {
            foreach (string constraintId in constraintIds)
            {
                GameOPResultCode result = this.isAvalible(constraintId, playerData);
                if (!result.IsGeneralSuccsess())
                {
                    return result;
                }
            }
            return GameOPResultCode.Success;
        }
        /// <summary>
        /// Errors inside the try, such as a null row or too few intParams, become SystemError.
        /// GetDataByID itself runs outside the try. Types not handled below, None included, return
        /// Success.
        /// </summary>
        public GameOPResultCode isAvalible(string constraintId, PlayerData playerData)
        {
            constraint = GetDataByID(constraintId);
            try
            {
                if (constraint.constraintType == ConstrinatType.MoreThanLevel)
                {
                    // The bound is inclusive: with param 10, level 10 passes and level 9 fails.
                    if (playerData.playerDBEntity.levelData.level < constraint.intParams[0])
                    {
                        return GameOPResultCode.ConstraintNotMatch;
                    }
                }
                else if (constraint.constraintType == ConstrinatType.LessThanLevel)
                {
                    // Also inclusive: with param 30, level 30 passes and level 31 fails.
                    if (playerData.playerDBEntity.levelData.level > constraint.intParams[0])
                    {
                        return GameOPResultCode.ConstraintNotMatch;
                    }
                }
                else if (constraint.constraintType == ConstrinatType.LevelRange)
                {
                    // Both ends are inclusive: with [10, 20], levels 10 through 20 pass. This
                    // needs two intParams, otherwise the index throws and the result is
                    // SystemError.
                    if (playerData.playerDBEntity.levelData.level < constraint.intParams[0])
                    {
                        return GameOPResultCode.ConstraintNotMatch;
                    }
                    if (playerData.playerDBEntity.levelData.level > constraint.intParams[1])
                    {
                        return GameOPResultCode.ConstraintNotMatch;
                    }
                }
                else if (constraint.constraintType == ConstrinatType.MoreThanVIP)
                {
                    // Uses VIP level, not player level. The minimum is inclusive.
                    if (playerData.playerDBEntity.VIPLevelData.level < constraint.intParams[0])
                    {
                        return GameOPResultCode.ConstraintNotMatch;
                    }
                }
                else if (constraint.constraintType == ConstrinatType.FromRegisterByHour)
                {
                    // Passes until registerTime plus the given hours, and at that exact moment
                    // too. With 72, the check fails from just after the 72nd hour.
                    TimeSpan timeSpan = new TimeSpan(constraint.intParams[0], 0, 0);
                    DateTime shouldAchieveData = playerData.playerDBEntity.registerTime + timeSpan;
                    
                    if (playerData.synchronizedNowTime > shouldAchieveData)
                    {
                        return GameOPResultCode.ConstraintNotMatch;
                    }
                }
                else if (constraint.constraintType == ConstrinatType.FromRegisterRangeByHour)
                {
                    // Passes only while the synchronized time is between registerTime+a and
                    // registerTime+b, both inclusive. With [24, 48], a player 30 hours in passes,
                    // and one 10 or 50 hours in fails.
                    TimeSpan a = new TimeSpan(constraint.intParams[0], 0, 0);
                    DateTime falseTime = playerData.playerDBEntity.registerTime + a;
                    TimeSpan b = new TimeSpan(constraint.intParams[1], 0, 0);
                    DateTime TestTime = playerData.playerDBEntity.registerTime + b;
                    if ((playerData.synchronizedNowTime < falseTime)||(playerData.synchronizedNowTime > TestTime))
                    {
                        return GameOPResultCode.ConstraintNotMatch;
                    }
                }

            }
            catch (Exception)
            {
                return GameOPResultCode.SystemError;
            }
            return GameOPResultCode.Success;

        }
    }

}
