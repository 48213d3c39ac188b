/*
 * Holds one scene loading entry: an id, an asset bundle name, a background, a text localized by id
 * and a second text read straight from CSV. Two flags let SceneLoadingExcelManager pick random
 * texts and random backgrounds.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class SceneLoadingExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get { return id; }
        }
        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }
        /// <summary>
        /// isRandom puts the row in the pool for the random loading text, while isBackgroundRandom
        /// puts it in the list getAvailable returns.
        /// </summary>
        [ProtoMember(40)]
        [CSVData("isRandom", Translator = "StringToTFBool")]
        public bool isRandom;
        [ProtoMember(50)]
        [CSVData("SceneLoadingBundleName")]
        public string bundleName;
        [CSVData("SceneLoadingBackground")]
        [ProtoMember(60)]
        public string background;
        [ProtoMember(70)]
        [CSVData("isBackgroundRandom", Translator = "StringToTFBool")]
        public bool isBackgroundRandom;


        /// <summary>
        /// 本地语调
        /// </summary>
        public string content1 { get { return Localizer.GetLocalization(s_SceneLoadingContent, id.ToString(), true); } }
        [ProtoMember(30)]
        [CSVData("content2")]
        public string content2 { get; set; }
        private string s_SceneLoadingContent = "SceneLoadingContent";

     
    }
}
