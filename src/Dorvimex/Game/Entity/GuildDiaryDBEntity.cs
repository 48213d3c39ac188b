/*
 * Holds one guild diary entry: who triggered it, when, a localization id for its text template,
 * and the template's parameters kept in one colon-joined string column. GetFullString builds
 * display text by putting the hour and minute first, resolving any "##"-marked value through
 * Localizer, and then formatting the template with the results.
 */
using Dorvimex.SevenSouls.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Dorvimex.Game.Entity
{
    [Table("guild_diary")]
    [ProtoBuf.ProtoContract]
    public class GuildDiaryDBEntity
    {
        public GuildDiaryDBEntity()
        { }
        /// <summary>
        /// Stamps diaryTime with the local clock; assigning paramArray fills paramString through
        /// its setter.
        /// </summary>
        public GuildDiaryDBEntity(int guildKey, int playerKey, string localizeID, string[] paramArray)
        {
            this.guildKey = guildKey;
            this.playerKey = playerKey;
            this.localizeID = localizeID;
            this.paramArray = paramArray;
            this.diaryTime = DateTime.Now;
        }
        [Key]
        public int key { get; set; }

        [ProtoMember(10)]
        [Required]
        public int guildKey { get; set; }
        [ProtoMember(20)]
        [Required]
        public int playerKey { get; set; }

        [Required]
        [ProtoMember(30)]
        public DateTime diaryTime { get; set; }
        [ProtoMember(40)]
        [Required]
        public string localizeID { get; set; }
        [ProtoMember(50)]
        [Required]
        public string paramString { get; set; }

        /// <summary>
        /// Parameters are stored joined with ':', so a parameter that itself contains ':' reads
        /// back as several parameters. Null is written as an empty string and an empty string reads
        /// back as null, so an empty array also returns as null. Each read builds a new array.
        /// </summary>
        [NotMapped]
        public string[] paramArray
        {
            get
            {
                if (paramString == null || paramString == string.Empty)
                {
                    return null;
                }
                return paramString.Split(':');
            }
            set
            {
                if (value == null)
                {
                    paramString = string.Empty;
                }
                else
                {
                    paramString = string.Join(":", value);
                }
            }
        }

        public string GetFullString()
        {
            string text = string.Empty;
            string time = diaryTime.Hour.ToString("D2") + ":" + diaryTime.Minute.ToString("D2");
            string content = Localizer.GetLocalization("ContentText", localizeID.ToString(), true);
            // A null paramArray, i.e. a diary with no parameters, is treated as no parameters.
            string[] parameters = paramArray ?? new string[0];
            string[] array = new string[parameters.Length + 1];
            array[0] = time;    //时间

            for (int i = 0; i < parameters.Length; i++)
            {
                array[i + 1] = parameters[i];
            }

            // Every slot is checked, the time included. A value such as "##Cat##Key" splits into
            // Cat and Key, which go to Localizer in the places that ContentText and localizeID
            // take above. A value with only one part after the marker, such as "##Key", is left as
            // written.
            for(int i=0;i<array.Length;i++)
            {
                if (array[i].Length > 2 && array[i].StartsWith("##"))
                {
                    string[] templateString = new string [1]{"##"};
                    string[] temps = array[i].Split(templateString, StringSplitOptions.RemoveEmptyEntries);
                    if (temps.Length > 1)
                    {
                        array[i] = Localizer.GetLocalization(temps[0], temps[1], true);
                    }
                }
            }

            // The time fills {0} and parameter i fills {i+1}, e.g. "09:05" and "Sword" for "{0}
            // {1}". A placeholder past the array's end makes string.Format throw FormatException.
            text = string.Format(content, array);
            return text;
        }
    }
}
