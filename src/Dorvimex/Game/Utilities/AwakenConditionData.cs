/*
 * Describes one condition for awakening a hero as a condition kind plus string parameters.
 * isUnlock checks the condition against a hero and the player's data, and getDisplayString builds
 * localized text for it. What the parameters mean depends on the kind. The level, rank and star
 * kinds hold a threshold in paramList[0]. The tier and target kinds hold a key in paramList[0] and
 * a threshold in paramList[1]. The kind and parameters are protobuf members under tags 510 and
 * 520.
 */
using System;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Game.Photon;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Utilities
{
	[ProtoContract]
	public class AwakenConditionData
	{
		[ProtoMember(510)]
		public AwakenCondition condition;

		[ProtoMember(520)]
		public List<String> paramList = new List<string>();

		public AwakenConditionData() { }

		public AwakenConditionData(AwakenCondition condition, List<String> paramList)
		{
			this.condition = condition;
			this.paramList = paramList;
		}

        /// <summary>
        /// Category key passed to the localizer; the condition's enum name is used as the entry key
        /// within it.
        /// </summary>
        private static string s_AwakeConditionCategory = "AwakeConditionTextCategory";

        /// <summary>
        /// Returns false as soon as the hero or target falls below the threshold. Each comparison
        /// is strict less-than, so meeting the threshold exactly passes. Example: HeroLevel with
        /// paramList ["30"] gives false at level 29 and true at level 30.
        /// </summary>
        public bool isUnlock(HeroDBEntity hero, PlayerData pd )
        {
            try
            {
                if (condition == AwakenCondition.HeroLevel)
                {
                    if (hero.levelData.level < int.Parse(paramList[0]))
                    { return false; }
                }
                else if (condition == AwakenCondition.HeroRank)
                {
                    if (hero.rank < int.Parse(paramList[0]))
                    { return false; }
                }
                else if (condition == AwakenCondition.HeroStar)
                {
                    if (hero.star < int.Parse(paramList[0]))
                    { return false; }
                }
                else if (condition == AwakenCondition.TierLevel)
                {
                    // paramList[0] selects the awaken tier in hero.awakenDic, and paramList[1] is
                    // the minimum level that tier must reach.
                    if (hero.awakenDic[int.Parse(paramList[0])].Level < int.Parse(paramList[1]))
                    { return false; }
                }
                else if (condition == AwakenCondition.TierRank)
                {
                    if (hero.awakenDic[int.Parse(paramList[0])].rank < int.Parse(paramList[1]))
                    { return false; }
                }
                else if (condition == AwakenCondition.TargetRank)
                {
                    // The target hero comes from the player's hero dictionary, not from the hero
                    // being awakened. A missing key throws and ends up as false.
                    var aHero = pd.heroDictionary[int.Parse(paramList[0])];
                    if (aHero.rank < int.Parse(paramList[1]))
                    { return false; }
                }
                else if (condition == AwakenCondition.TargetLevel)
                {
                    var aHero = pd.heroDictionary[int.Parse(paramList[0])];
                    if (aHero.levelData.level < int.Parse(paramList[1]))
                    { return false; }
                }
                else if (condition == AwakenCondition.NotYet)
                {
                    return false;
                }

                // Any condition kind without a branch above counts as met.
                return true;
            }
            catch (Exception)
            {
                // Parse failures, short parameter lists, missing dictionary keys and null
                // references all land here. A malformed condition therefore reads as locked rather
                // than throwing.
                return false;
            }
        }

		public string getDisplayString(PlayerData pd ,HeroAwakenExcelEntity awakenExcel)
		{
            // The localized text is the base. Level, rank and star kinds append their threshold.
            // The tier and target kinds first fill a {0} placeholder with a name, then append
            // paramList[1].
            var tempStr = Localizer.GetLocalization(s_AwakeConditionCategory, condition.ToString(), true);
			
            if (condition == AwakenCondition.HeroLevel)
			{
				tempStr += paramList[0].ToString();
			}
			else if (condition == AwakenCondition.HeroRank)
			{
                tempStr += paramList[0].ToString();
			}
			else if (condition == AwakenCondition.HeroStar)
			{
                tempStr += paramList[0].ToString();
			}
			else if (condition == AwakenCondition.TierLevel)
			{
                // The tier entry is looked up by an id made of heroId, an underscore and the tier
                // key; for example, heroId 101 with paramList[0] "2" gives "101_2". The entry's
                // name fills the placeholder.
                var aHeroName = HeroAwakenExcelManager.Instance.GetDataByID(awakenExcel.heroId + "_" + paramList[0].ToString()).getName;
                tempStr = string.Format(tempStr, aHeroName );
				tempStr += paramList[1].ToString();
			}
			else if (condition == AwakenCondition.TierRank)
			{
                var aHeroName = HeroAwakenExcelManager.Instance.GetDataByID(awakenExcel.heroId + "_" + paramList[0].ToString()).getName;
                tempStr = string.Format(tempStr, aHeroName);
				tempStr += paramList[1].ToString();
			}
			else if (condition == AwakenCondition.TargetRank)
			{
                // Target kinds parse paramList[0] as a hero id and take that hero's name. Unlike
                // isUnlock, nothing here catches a parse or lookup failure.
                var aHeroName = HeroExcelManager.Instance.GetDataByID(int.Parse(paramList[0])).getName;
                tempStr = string.Format(tempStr, aHeroName);
                tempStr += paramList[1].ToString();
			}
			else if (condition == AwakenCondition.TargetLevel)
			{
				var aHeroName = HeroExcelManager.Instance.GetDataByID(int.Parse(paramList[0])).getName;
                tempStr = string.Format(tempStr, aHeroName);
                tempStr += paramList[1].ToString();
			}

			// Kinds with no branch, NotYet among them, return the localized text unchanged.
			return tempStr;
		}
	}
}
