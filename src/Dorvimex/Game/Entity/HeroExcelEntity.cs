/*
 * Describes one hero row loaded from a CSV table through CSVData column mappings and also
 * serializable with protobuf through ProtoMember tags. Columns that name a Translator are
 * converted by the matching StringToXXX method, including StringToItem and
 * StringToAttributeTypeFloatDict declared here. The display name and description come from the
 * localizer keyed by the hero id. Property rows are resolved lazily through
 * HeroPropertyExcelManager. isAbleToShow combines PlayerData ownership, a soul gem count and
 * campaign progress to decide visibility.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// ProtoMember tag numbers identify fields in serialized data, so existing tags must not be
    /// renumbered or reused, and a new field needs a number not yet taken; declaration order does
    /// not matter.
    /// </summary>
    [ProtoContract]
    public class HeroExcelEntity : DataWithID<int> {

        private static string s_HeroNameCategory = "HeroNameCategory";
        private static string s_HeroDescriptionCategory = "HeroDescriptionCategory";

        /// <summary>
        /// ID comes from the CSV id column; HeroExcelManager keys its lookup table by it and drops
        /// later rows with the same value.
        /// </summary>
        public override int ID {
            get { return id; }
        }

        [CSVData("id", Translator="StringToInt")]
        [ProtoMember(10)]
        public int id {get; set;}

        /// <summary>
        /// The name is looked up in the hero name category with the id as decimal text, so id 12
        /// uses the key "12".
        /// </summary>
        public string getName {
            get { return Localizer.GetLocalization(s_HeroNameCategory, id.ToString());}
        }

        [CSVData("teamPosition", Translator="StringToInt")]
        [ProtoMember(15)]
        public int teamPosition {get; set;}

        [CSVData("ingamePosition", Translator="StringToEnumObject", EnumType=typeof(IngamePosition))]
        [ProtoMember(17)]
        public IngamePosition ingamePosition {get; set;}

        [CSVData("heroType", Translator="StringToEnumObject", EnumType=typeof(AttributeType))]
        [ProtoMember(20)]
        public AttributeType heroType;

        [CSVData("elementType", Translator="StringToEnumObject", EnumType=typeof(ElementType))]
        [ProtoMember(28)]
        public ElementType elementType;

		[CSVData("heroProperties", Translator="StringToStringList")]
        [ProtoMember(25)]
        public List<string> heroProperties = new List<string>();
        /// <summary>
        /// Filled on the first read of heroPropertyDatas from the ids in heroProperties, each
        /// resolved through HeroPropertyExcelManager.Instance; the list is then kept, so later
        /// changes to heroProperties are not reflected.
        /// </summary>
        private List<HeroPropertyExcelEntity> _heroPropertyDatas;
        public List<HeroPropertyExcelEntity> heroPropertyDatas {
            get {
                if(_heroPropertyDatas == null) {
                    _heroPropertyDatas = new List<HeroPropertyExcelEntity>();
					foreach(var id in heroProperties) {
						var temp = HeroPropertyExcelManager.Instance.GetDataByID(id);
                        _heroPropertyDatas.Add(temp);
					}
                }
                return _heroPropertyDatas;
            }
        }

        [CSVData("startingStar", Translator="StringToInt")]
        [ProtoMember(30)]
        public int startingStar;

        [CSVData("heroRarity", Translator="StringToEnumObject", EnumType=typeof(HeroRarity))]
        [ProtoMember(35)]
        public HeroRarity heroRarity;

        [CSVData("ultimateRequireGems", Translator="StringToInt")]
        [ProtoMember(37)]
        public int ultimateRequireGems = 5;

        [CSVData("soulGemItemId", Translator="StringToInt")]
        [ProtoMember(40)]
        public int soulGemItemId;

        [CSVData("gachaTransformItem", Translator="StringToItem")]
        [ProtoMember(160)]
        public ItemDBEntity gachaTransformItem { get;set; }
        /// <summary>
        /// Translator for gachaTransformItem: it strips line breaks and returns null for an empty
        /// cell. Otherwise it splits the text with StringToStringList and reads the first entry as
        /// itemId and the second as quantity.
        /// </summary>
        public object StringToItem (string str) {
        	str = str.Replace ("\n", string.Empty);
        	str = str.Replace ("\r", string.Empty);
        	if (str == string.Empty || str == null) {
        		return null;
        	}
            ItemDBEntity item = new ItemDBEntity ();
        	List<string> lstStr = (List<string>) StringToStringList (str);
            item.itemId = System.Convert.ToInt32 (lstStr[0]);
            item.quantity = System.Convert.ToInt32 (lstStr[1]);
        	return item;
        }
        [CSVData("heroPrefab")]
        [ProtoMember(70)]
        public string heroPrefab = string.Empty;
        
        [CSVData("attackPrefabs", Translator="StringToStringList")]
        [ProtoMember(80)]
        public List<string> attackPrefabs = new List<string>();
        
        [CSVData("SummonHeroDialog")]
        [ProtoMember(90)]
        public string summonHeroDialog = string.Empty;
        
        [CSVData("isSceneLoading", Translator="StringToTFBool")]
        [ProtoMember(100)]
        public bool isSceneLoading;

        [CSVData("sceneLoadingBundleName")]
        [ProtoMember(110)]
        public string sceneLoadingBundleName = string.Empty;

        [CSVData("sceneLoadingBackground")]
        [ProtoMember(120)]
        public string sceneLoadingBackground = string.Empty;

        [CSVData("hideIfNoSoulGem", Translator="StringToTFBool")]
        [ProtoMember(130)]
        public bool hideIfNoSoulGem;

        [CSVData("isOpen", Translator="StringToTFBool")]
        [ProtoMember(150)]
        public bool isOpen;

        [CSVData("showByNormalCampaignProgress")]
        [ProtoMember(140)]
        public string showByNormalCampaignProgress = string.Empty;

		/// <summary>
		/// Checks run in order. Owning the hero, or holding its soul gem item with quantity above
		/// zero, shows it. Otherwise hideIfNoSoulGem hides it. Otherwise a stage id in
		/// showByNormalCampaignProgress decides, and with no stage id the hero is shown.
		/// </summary>
		public bool isAbleToShow (PlayerData playerData)
		{
			if (playerData.heroDictionary.ContainsKey(this.id) || (playerData.itemDictionary.ContainsKey(this.soulGemItemId) && playerData.itemDictionary[this.soulGemItemId].quantity > 0)) {
				return true;
			}
			if (hideIfNoSoulGem) {
				return false;
			}

			if (showByNormalCampaignProgress != null && showByNormalCampaignProgress != string.Empty) {
                // special case: 0 means always show
                if (showByNormalCampaignProgress == "0") {
                    return true;
                }

                // The stage id is looked up as text. An unknown id hides the hero; a known one
                // shows it only when checkStageProgress reports Newest.
                CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID(showByNormalCampaignProgress);
                if (stage == null) {

                    return false;
                }

                var stageProgress = playerData.checkStageProgress(stage);
                if (stageProgress == StageProgressState.Newest) {
                    return true;
                }

                return false;
			}
				
			return true;
		}
		
        public string getDescription {
            get { return Localizer.GetLocalization(s_HeroDescriptionCategory, id.ToString());}
        }

        public override string ToString() {
        	return string.Format("{0}, {1}, {2}", id, heroType.ToString(), startingStar);
        }

        // StringToXXX function can only accept public and return object
        public object StringToAttributeTypeFloatDict(string str) {
            // Each inner list of exactly two entries becomes an AttributeType key and a float
            // parsed with the invariant culture, so "1.5" reads as 1.5 in any locale; lists of
            // other lengths are skipped. Any exception, such as an unknown enum name or a repeated
            // key rejected by Add, is swallowed, and the entries added before it are returned.
            var result = new Dictionary<AttributeType, float>();
            try {
                var list = (List<StringList>)this.StringToListOfStringList(str);
                if(list != null) {
                    foreach(var item in list) {
                        if(item.List.Count == 2) {
                            var key = (AttributeType)this.StringToEnumObject(item.List[0], typeof(AttributeType));
                            var value = Convert.ToSingle(item.List[1], System.Globalization.CultureInfo.InvariantCulture);
                            result.Add(key, value);
                        }
                    }
                }
            }catch(Exception) {}
            return result;
        }
    }
}
