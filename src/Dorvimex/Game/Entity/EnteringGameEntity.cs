/*
 * Defines two CSV tables used by tutorials. The first holds battle tutorial steps, each naming a
 * trigger stage, trigger and finish conditions, gem state rows, a hint path and a list of tutorial
 * text ids. The second holds the tutorial text rows those ids refer to. A battle step resolves its
 * text ids through the tutorial text manager in GetTextList. Both managers rely entirely on their
 * base data manager for loading and lookup.
 */
using System.Collections.Generic;
using UnityEngine;

using ProtoBuf;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class BattleTutorialExcelEntity : DataWithID<int>
    {

        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        [ProtoMember(20)]
        [CSVData("triggerStageId")]
        public string triggerStageId { get; set; }

		[ProtoMember(30)]
		[CSVData("triggerCondition")]
		public string triggerCondition { get; set; }

		[ProtoMember(40)]
        [CSVData("finishCondition")]
        public string finishCondition { get; set; }

        [ProtoMember(50)]
        [CSVData("gemState", Translator = "StringToListOfStringList")]
        public List<StringList> gemState = new List<StringList>();

        [ProtoMember(60)]
        [CSVData("showText", Translator = "StringToStringList")]
        public List<string> showText = new List<string>();

        [ProtoMember(70)]
        [CSVData("hintPath", Translator = "StringToIntList")]
        public List<int> hintPath = new List<int>();

        public override int ID
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Looks up each showText id in TutorialTextExcelManager, keeping showText order. Ids with
        /// no matching row are dropped, so the result can be shorter than showText, and it is empty
        /// when showText is empty.
        /// </summary>
        public List<TutorialTextExcelEntity> GetTextList()
        {
            var result = new List<TutorialTextExcelEntity>();

            foreach (var textID in showText)
            {
                var textEntity = TutorialTextExcelManager.Instance.GetDataByID(textID);
                if (textEntity != null)
                {
                    result.Add(textEntity);
                }
            }

            return result;
        }
    }

    public class BattleTutorialExcelManager : DataWithIDManager<BattleTutorialExcelEntity, int>
    {
    }

    [ProtoContract]
    public class TutorialTextExcelEntity : DataWithID<string>
    {
        [ProtoMember(10)]
        [CSVData("id")]
        public string id { get; set; }

        [ProtoMember(20)]
        [CSVData("tutorialType", Translator = "StringToEnumObject", EnumType = typeof(TutorialType))]
        public TutorialType tutorialType { get; set; }

        [ProtoMember(40)]
        [CSVData("tutorialContent")]
        private static string s_tutorialContentCategory = "TutorialContentCategory";
        /// <summary>
        /// Localized on every read from the tutorial content category, keyed by this row's string
        /// id.
        /// </summary>
        public string tutorialContent
        {
            get
            {
                return Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(s_tutorialContentCategory, this.id.ToString());
            }
        }

		[ProtoMember(50)]
		[CSVData("tutorialTitleNameID", Translator = "StringToInt")]
		public int tutorialTitleNameID { get; set; }

        [ProtoMember(60)]
        [CSVData("tutorialTitleName")]
        private static string s_tutorialTitleNameCategory = "TutorialTitleNameCategory";
        /// <summary>
        /// Keyed by tutorialTitleNameID rather than id, so several text rows can share one title
        /// entry.
        /// </summary>
        public string tutorialTitleName
        {
            get
            {
                return Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(s_tutorialTitleNameCategory, this.tutorialTitleNameID.ToString());
            }
        }

        [ProtoMember(70)]
        [CSVData("showPicName")]
        public string showPicName { get; set; }

        /// <summary>
        /// The CSV id column is the key that battle tutorial showText entries must match.
        /// </summary>
        public override string ID
        {
            get
            {
                return this.id;
            }
        }
    }


    public class TutorialTextExcelManager : DataWithIDManager<TutorialTextExcelEntity, string>
    {
    }

}
