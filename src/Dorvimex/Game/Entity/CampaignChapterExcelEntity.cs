/*
 * Holds one campaign chapter row, filled from named CSV columns and serialized under fixed
 * protobuf member numbers. Its ID joins episodeId and chapterId, and that key drives the localized
 * name, subname and description lookups as well as the stage lookup. Several raw string columns
 * are parsed on first read into lists or a DateTimeJudger and cached in non-serialized fields. The
 * required level is derived from the stage table and cached the same way.
 */
using System;
using Dorvimex.Core.Libraries.CSV;
using System.Collections.Generic;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;
namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class CampaignChapterExcelEntity : DateTimeEventDataWithID<string>
	{

		[ProtoMember(5), CSVData("episodeId"), System.ComponentModel.DataAnnotations.Required]
		public string episodeId{get; set;}
		[ProtoMember(10), CSVData("chapterId", Translator = "StringToInt"), System.ComponentModel.DataAnnotations.Required]
		public int chapterId{get; set;}

		/// <summary>
		/// Key combines both columns with an underscore: episodeId "e1" and chapterId 3 give
		/// "e1_3".
		/// </summary>
		public override string ID
		{
			get{
				return episodeId + "_" + chapterId;
			}
		}


		[System.ComponentModel.DataAnnotations.Required, CSVData("maximumQuota", Translator = "StringToInt"), ProtoMember(25)]
		public int maximumQuota{get; set;}

		private static string s_CampaignChapterNameCategory = "CampaignChapterNameCategory";
		/// <summary>
		/// Each localized text is fetched again on every read from its own category, with ID as the
		/// key; nothing here is cached.
		/// </summary>
		[System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public string getName
		{
			get{
				return Localizer.GetLocalization(s_CampaignChapterNameCategory, ID, true);
			}
		}

		private static string s_CampaignChapterSubNameCategory = "CampaignChapterSubNameCategory";
		[System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public string getSubName
		{
			get{
				return Localizer.GetLocalization(s_CampaignChapterSubNameCategory, ID, true);
			}
		}
		private static string s_CampaignChapterDescriptionCategory = "CampaignChapterDescriptionCategory";
		[System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public string getDescription
		{
			get{
				return Localizer.GetLocalization(s_CampaignChapterDescriptionCategory, ID, true);
			}
		}

		[System.ComponentModel.DataAnnotations.Required, System.ComponentModel.DataAnnotations.StringLength(200),CSVData("strDisplayItems"), ProtoMember(26)]
		public string strDisplayItems{get; set;}
		/// <summary>
		/// Filled on the first read of displayItems and then kept. Since only null is checked,
		/// later changes to strDisplayItems are not reflected.
		/// </summary>
		[NonSerialized, System.ComponentModel.DataAnnotations.Schema.NotMapped]
		private List<int> _displayItems;
		[System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public List<int> displayItems
		{
			get{
				if(_displayItems == null){
					_displayItems = (List<int>)StringToIntList(strDisplayItems);
				}
				return _displayItems;
			}
		}

		[System.ComponentModel.DataAnnotations.StringLength(200), CSVData("strRequireHeroProperties"), ProtoMember(28)]
		public string strRequireHeroProperties{get; set;}
		/// <summary>
		/// Same lazy cache as displayItems, built from strRequireHeroProperties through
		/// StringToStringList.
		/// </summary>
		[NonSerialized, System.ComponentModel.DataAnnotations.Schema.NotMapped]
		private List<string> _requireHeroProperties;
		[System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public List<string> requireHeroProperties
		{
			get{
				if(_requireHeroProperties == null){
					_requireHeroProperties = (List<string>)StringToStringList(strRequireHeroProperties);
				}
				return _requireHeroProperties;
			}
		}

		[System.ComponentModel.DataAnnotations.Required, System.ComponentModel.DataAnnotations.StringLength(500),CSVData("strAvalibleTime"),ProtoMember(40)]
		public string strAvalibleTime{get; set;}
		/// <summary>
		/// Built by DateTimeJudger.convert on the first read of avalibleTime and reused after that,
		/// even if strAvalibleTime changes.
		/// </summary>
		[NonSerialized, System.ComponentModel.DataAnnotations.Schema.NotMapped]
		private DateTimeJudger _avalibleTime;
		[System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public DateTimeJudger avalibleTime
		{
			get{
				if(_avalibleTime == null){
					_avalibleTime = DateTimeJudger.convert(strAvalibleTime);
				}
				return _avalibleTime;
			}
		}

		[System.ComponentModel.DataAnnotations.Required, System.ComponentModel.DataAnnotations.StringLength(100),  CSVData("picture"), ProtoMember(60)]
		public string picture{get; set;}
		[System.ComponentModel.DataAnnotations.Required, System.ComponentModel.DataAnnotations.StringLength(100),  CSVData("bgPic"), ProtoMember(65)]
		public string bgPic{get; set;}
		[System.ComponentModel.DataAnnotations.Required, System.ComponentModel.DataAnnotations.StringLength(100),  CSVData("chapterPic"), ProtoMember(69)]
		public string chapterPic{get; set;}
		[System.ComponentModel.DataAnnotations.Required, CSVData("difficulty"), ProtoMember(70)]
		public string difficulty{get; set;}

		[System.ComponentModel.DataAnnotations.Required, CSVData("isAbleToEncountRaidBoss", Translator = "StringToTFBool"), ProtoMember(80)]
		public bool isAbleToEncountRaidBoss{get; set;}

		[System.ComponentModel.DataAnnotations.Required, CSVData("isAbleToShowChapterOpen", Translator = "StringToTFBool"),ProtoMember(90)]
		public bool isAbleToShowChapterOpen{get; set;}

		/// <summary>
		/// Unlike the columns above, this has neither CSVData nor ProtoMember, so neither the CSV
		/// mapping nor the protobuf contract sets it.
		/// </summary>
		[System.ComponentModel.DataAnnotations.Required]
		public bool xs_is_enable {
			get;
			set;
		}

		/// <summary>
		/// The xs_ texts carry protobuf numbers but no CSVData attribute, so they are not read from
		/// a CSV column.
		/// </summary>
		[System.ComponentModel.DataAnnotations.Required, System.ComponentModel.DataAnnotations.StringLength(100),  ProtoMember(1010)]
		public string xs_name {
			get;
			set;
		}

		[System.ComponentModel.DataAnnotations.Required, System.ComponentModel.DataAnnotations.StringLength(500),  ProtoMember(1020)]
		public string xs_subName {
			get;
			set;
		}

		[System.ComponentModel.DataAnnotations.Required, System.ComponentModel.DataAnnotations.StringLength(500),  ProtoMember(1030)]
		public string xs_description {
			get;
			set;
		}

		/// <summary>
		/// Computed once as the lowest requireLevel among the stages that CampaignStageExcelManager
		/// returns for this chapter's ID, then stored in _requireLevel.
		/// </summary>
		public int requireLevel
		{
			get{
				if(_requireLevel < 0){
					int level = 1;
					bool first = true;
					List<CampaignStageExcelEntity> stageList = CampaignStageExcelManager.Instance.getStageByEpisode(ID);
					foreach(CampaignStageExcelEntity entity in stageList){
						int rLevel = entity.requireLevel;
						// The first stage replaces the starting value,
						// e.g. stages at 5 and 3 give 3. With no stages the result is 1.
						if(first || rLevel < level){
							level = rLevel;
							first = false;
						}
					}
					_requireLevel = level;
				}
				return _requireLevel;
			}
		}
		/// <summary>
		/// A value of -1 marks the level as not yet computed. Once a non-negative result is stored,
		/// stage data loaded later does not change it.
		/// </summary>
		[NonSerialized]
		private int _requireLevel = -1;

		/// <summary>
		/// Looked up through the episode manager on every read; the result is not cached.
		/// </summary>
		public CampaignEpisodeExcelEntity getEpisodeExcelEntity
		{
			get{
				return CampaignEpisodeExcelManager.Instance.GetDataByID(episodeId);
			}
		}

		/// <summary>
		/// Gives the chapter number, a space, then the localized name: chapter 3 named "Foo" gives
		/// "3 Foo".
		/// </summary>
		public override string ToString()
		{
			return chapterId + " " + getName;
		}

	}
}
