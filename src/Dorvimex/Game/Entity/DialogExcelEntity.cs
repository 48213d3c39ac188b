/*
 * Holds dialogue lines loaded from CSV, where several rows share an id and are told apart by
 * subId. The composite ID "id_subId" keys each row in its manager. It also serves as the
 * localization key for the speaker names and the content text. getDialogue gathers every row of
 * one dialogue by scanning the whole list.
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
    public class DialogueExcelEntity : DataWithID<string>
    {
        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        [ProtoMember(20)]
        [CSVData("subId", Translator = "StringToInt")]
        public int subId { get; set; }

        private static string s_DialogLeftCategory = "DialogLeftCategory";
        /// <summary>
        /// The left name, right name and content are not read from the CSV. Each is looked up on
        /// every read in its own category under the composite ID.
        /// </summary>
        public string leftName 
        { 
            get 
            {
                return Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(s_DialogLeftCategory, this.ID.ToString());
            }
        }

        [ProtoMember(40)]
        [CSVData("leftIcon")]
        public string leftIcon { get; set; }

        private static string s_DialogRightCategory = "DialogRightCategory";
        public string rightName
        {
            get
            {
                return Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(s_DialogRightCategory, this.ID.ToString());
            }
        }

        [ProtoMember(60)]
        [CSVData("rightIcon")]
        public string rightIcon { get; set; }

        [ProtoMember(70)]
        [CSVData("BGM")]
        public string BGM { get; set; }

        [ProtoMember(80)]
        [CSVData("centerIcon")]
        public string centerIcon { get; set; }

        private static string s_DialogContentCategory = "DialogContentCategory";
        public string content
        {
            get
            {
                return Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(s_DialogContentCategory, this.ID.ToString());
            }
        }

        [ProtoMember(100)]
        [CSVData("command")]
        public string command { get; set; }

        /// <summary>
        /// For id 12 and subId 3 the key is "12_3"; two rows with the same pair would share one
        /// key.
        /// </summary>
        public override string ID
        {
            get
            {
                return id + "_" + subId;
            }
        }

       
    }

    public class DialogueExcelManager : DataWithIDManager<DialogueExcelEntity, string>
    {
        
        public static DialogueExcelManager Instance = new DialogueExcelManager();
        /// <summary>
        /// Linear scan over all rows. The result keeps GetList order and is not sorted by subId,
        /// and it is empty when the id has no rows.
        /// </summary>
        public List<DialogueExcelEntity> getDialogue(int id)
        {
            List<DialogueExcelEntity> result = new List<DialogueExcelEntity>();
            List<DialogueExcelEntity> dialogues = GetList;
            for (int i = 0; i < dialogues.Count; i++)
            {
                if (dialogues[i].id == id)
                {
                    result.Add(dialogues[i]);
                }
            }
            return result;
        }
    }
}
