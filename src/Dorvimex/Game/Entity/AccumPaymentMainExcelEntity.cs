/*
 * Describes one main row of the accumulated-payment gift table. The row is read from CSV columns,
 * serialized by protobuf-net under its member numbers and keyed by mainId. It carries enum
 * settings for when it appears, how accumulation is counted and how its cycle resets, plus a
 * numeric reset parameter. Its sub rows are fetched lazily from the sub table manager.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using Dorvimex.SevenSouls.Utilities.Localization;
using System.Collections.Generic;
///SsPartialIgnore BEGIN
///SsPartialIgnore END

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    //累积充值现金礼包主表结构
    public class AccumPaymentMainExcelEntity : DataWithID<int>
    {
        private static string s_AccumPaymentCategory = "AccumPaymentCategory";
        public override int ID
        {
            get { return mainId; }
        }
        [ProtoMember(10)]
        [CSVData("mainId", Translator = "StringToInt")]
        public int mainId { get; set; }
        /// <summary>
        /// The display name is looked up in this table's localization category with mainId as the
        /// key, so a row with mainId 3 reads key "3".
        /// </summary>
        public string getName { get { return Localizer.GetLocalization(s_AccumPaymentCategory, mainId.ToString(), true); } }
        /// <summary>
        /// 出现类型
        /// </summary>
        [ProtoMember(20)]
        [CSVData("enableType", Translator = "StringToEnumObject", EnumType = typeof(GachaEnableMode))]
        public GachaEnableMode enableType { get; set; }
        /// <summary>
        /// 计算规则
        /// </summary>
        [ProtoMember(25)]
        [CSVData("ruleType", Translator = "StringToEnumObject", EnumType = typeof(AccumRuleType))]
        public AccumRuleType ruleType { get; set; }
        /// <summary>
        /// 周期类型
        /// </summary>
        [ProtoMember(30)]
        [CSVData("resetType", Translator = "StringToEnumObject", EnumType = typeof(GiftResetType))]
        public GiftResetType resetType { get; set; }

        /// <summary>
        /// 重置参数
        /// </summary>
        [ProtoMember(40)]
        [CSVData("resetParam", Translator = "StringToInt")]
        public int resetParam { get; set; }

        /// <summary>
        /// The first read asks AccumPaymentSubExcelManager for the rows of this mainId and keeps
        /// the result. If that lookup returns null, nothing is stored and the next read asks again.
        /// Once a dictionary is cached, sub rows loaded later are not picked up.
        /// </summary>
        public SortedDictionary<int, AccumPaymentSubExcelEntity> subExcels
        {
            get
            {
                if (_subExcels == null)
                {
                    _subExcels = AccumPaymentSubExcelManager.Instance.getListByMainId(mainId);
                }
                return _subExcels;
            }
        }
        /// <summary>
        /// Has no ProtoMember, so protobuf-net neither writes nor restores it; a deserialized row
        /// starts with null here and fetches on first read.
        /// </summary>
        private SortedDictionary<int, AccumPaymentSubExcelEntity> _subExcels;
    }
}
