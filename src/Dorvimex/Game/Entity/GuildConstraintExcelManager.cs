/*
 * Defines guild constraint rows and checks them against a guild's stored data. Each row parses its
 * string parameters into cached integers and can build localized display text from the same
 * category the player constraints use. The manager tests guild level and current member count
 * against minimum, maximum or inclusive range bounds. Errors during a check become SystemError,
 * and unhandled types pass. The list overload takes row objects but looks each one up again by id,
 * so the rows in the table decide the result, not the fields of the objects passed in.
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
    public class GuildConstraintExcelEntity : DataWithID<string>
    {
        /// <summary>
        /// Shares its category key with the player constraints. Guild type names are looked up as
        /// text keys under the same category.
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

        [CSVData("constraintType", Translator = "StringToEnumObject", EnumType = typeof(GuildConstrinatType))]
        [ProtoMember(20)]
        public GuildConstrinatType constraintType { get; set; }

        [CSVData("constraintParams", Translator = "StringToStringList")]
        [ProtoMember(30)]
        public List<string> constraintParams { get; set; }

        private List<int> _intParams;
        /// <summary>
        /// Parsed once from constraintParams and then cached. Unparsable entries become 0 in the
        /// same position, so ["3","x"] yields [3, 0].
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
        /// Returns an empty string for None. Otherwise it fills the localized template for the type
        /// name with the raw string parameters as format arguments.
        /// </summary>
        public string getDisplayText()
        {
            if (this.constraintType == GuildConstrinatType.None)
            {
                return string.Empty;
            }

            string displayText = Localizer.GetLocalization(s_ConstraintDisplayCategory, this.constraintType.ToString(), true);
            displayText = string.Format(displayText, this.constraintParams.ToArray());


            return displayText;
        }
    }

    public class GuildConstraintExcelManager:DataWithIDManager<GuildConstraintExcelEntity,string>
    {
        /// <summary>
        /// Shared instance through which callers reach the loaded guild constraint table.
        /// </summary>
        public static GuildConstraintExcelManager Instance = new GuildConstraintExcelManager();

        /// <summary>
        /// Returns the first result that is not a general success, in list order, or Success for an
        /// empty list.
        /// </summary>
        public GameOPResultCode isAvalible(List<GuildConstraintExcelEntity> constraintIds, GuildDBEntity guildData)
        {
            foreach (GuildConstraintExcelEntity constraint in constraintIds)
            {
                GameOPResultCode result = this.isAvalible(constraint.id, guildData);
                if (!result.IsGeneralSuccsess())
                {
                    return result;
                }
            }
            return GameOPResultCode.Success;
        }
        /// <summary>
        /// A null row or missing parameters throw inside the try and become SystemError. Types not
        /// listed here return Success.
        /// </summary>
        public GameOPResultCode isAvalible(string constraintId, GuildDBEntity guildData)
        {
            GuildConstraintExcelEntity constraint = GetDataByID(constraintId);
            try
            {
                if (constraint.constraintType == GuildConstrinatType.GuildMoreThanLevel)
                {
                    // Inclusive minimum: with param 5, guild level 5 passes and level 4 fails.
                    if (guildData.guildLevel < constraint.intParams[0])
                    {
                        return GameOPResultCode.ConstraintNotMatch;
                    }
                }
                else if (constraint.constraintType == GuildConstrinatType.GuildLessThanLevel)
                {
                    if (guildData.guildLevel > constraint.intParams[0])
                    {
                        return GameOPResultCode.ConstraintNotMatch;
                    }
                }
                else if (constraint.constraintType == GuildConstrinatType.GuildLevelRange)
                {
                    // Inclusive on both ends, so [3, 6] accepts levels 3 to 6. It needs two
                    // parameters.
                    if (guildData.guildLevel < constraint.intParams[0])
                    {
                        return GameOPResultCode.ConstraintNotMatch;
                    }
                    if (guildData.guildLevel > constraint.intParams[1])
                    {
                        return GameOPResultCode.ConstraintNotMatch;
                    }
                }
                else if (constraint.constraintType == GuildConstrinatType.GuildMoreThanMember)
                {
                    // Inclusive minimum on current members: with 20, a guild of 20 passes and one
                    // of 19 fails.
                    if (guildData.currentMembers < constraint.intParams[0])
                    {
                        return GameOPResultCode.ConstraintNotMatch;
                    }
                }
                else if (constraint.constraintType == GuildConstrinatType.GuildLessThanMember)
                {
                    if (guildData.currentMembers > constraint.intParams[0])
                    {
                        return GameOPResultCode.ConstraintNotMatch;
                    }
                }
                else if (constraint.constraintType == GuildConstrinatType.GuildMemberRange)
                {
                    // Inclusive range on current members, so [10, 30] accepts 10 to 30 members.
                    if (guildData.currentMembers < constraint.intParams[0])
                    {
                        return GameOPResultCode.ConstraintNotMatch;
                    }
                    if (guildData.currentMembers > constraint.intParams[1])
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
