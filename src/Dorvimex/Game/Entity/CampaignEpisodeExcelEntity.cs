/*
 * Holds one campaign episode row keyed directly by episodeId, with a location and title images.
 * Its unlock column is converted from text into a map from CampaignCondition to argument strings.
 * The episode name is looked up through localization on each read.
 */
using System;
using System.Collections.Generic;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;
namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class CampaignEpisodeExcelEntity : DataWithID<string>
	{
		[ProtoMember(10), CSVData("episodeId")]
		public string episodeId{get; set;}

		public override string ID
		{
			get{
				return episodeId;
			}
		}

		[ProtoMember(30), CSVData("location")]
		public string location{get; set;}

		[ProtoMember(50), CSVData("unlock", Translator = "StringToCampaignCondition")]
		public Dictionary<CampaignCondition, List<string>> unlock{get; set;}

		[ProtoMember(60), CSVData("titleImage")]
		public string titleImage{get; set;}

		[ProtoMember(70), CSVData("titleIcon")]
		public string titleIcon{get; set;}

		private static string s_CampaignEpisodeNameCategory = "CampaignEpisodeNameCategory";
		public string episodeName
		{
			get{
				return Localizer.GetLocalization(s_CampaignEpisodeNameCategory, episodeId, true);
			}
		}

		/// <summary>
		/// Converter named by the unlock column's Translator. It removes line breaks, splits the
		/// text into groups through StringToListOfStringList, and reads each group as a condition
		/// name followed by its arguments.
		/// </summary>
		public object StringToCampaignCondition(string str)
		{
			Dictionary<CampaignCondition, List<string>> result = new Dictionary<CampaignCondition, List<string>>();
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			if(str != string.Empty && str != null){
				List<StringList> strList = (List<StringList>)StringToListOfStringList(str);
				foreach(StringList sl in strList){
					// A group is dropped by the empty catch and parsing continues when it is
					// empty, when its first entry is not a CampaignCondition name, or when it
					// repeats a condition that was already added.
					try
					{
						CampaignCondition cc = (CampaignCondition)Enum.Parse(typeof(CampaignCondition), sl.List[0]);
						List<string> condition = new List<string>();
						// Entries after the first become the condition's arguments: a group made
						// of a name, then "10" and "20", maps that condition to ["10", "20"].
						for(int i = 1; i < sl.List.Count; i++){
							condition.Add(sl.List[i]);
						}
						result.Add(cc, condition);
					}
					catch (Exception)
					{
					}
				}
			}
			return result;
		}

	}
}
