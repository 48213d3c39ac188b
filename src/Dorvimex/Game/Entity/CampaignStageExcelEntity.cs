using UnityEngine;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Core.Data;
using System;
using System.Linq;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// By default this will not have a guest party (because no chance), but require 4 + 1 guest in actual gameplay
	/// 
	/// This class is not really the same as  stage. it is a temporary format import from the campaign excel
	/// But actual campaign stage structure will be somewhat different
	/// 
	/// </summary>
	[ProtoContract]
	public class CampaignStageExcelEntity : DateTimeEventDataWithID<string>
	{
		private int _requireLevel = -1;




		#region Stage related properties
		public CampaignStageExcelEntity()
		{

		}
		static string s_StageCompleteTextCategory = "StageCompleteTextCategory";

		public override string ID {
			get {
				// The ID combines chapterId and stageId with "_". It is also the localization key
				// for the name, description, completion and bonus texts.
				return this.chapterId + "_" + this.stageId;
			}
		}

		



		[ProtoMember (10)]
		[CSVData ("chapterId")]
		[Required]
		public string chapterId {
			get;
			set;
		}


		[ProtoMember (20)]
		[CSVData ("stageId", Translator = "StringToInt")]
		[Required]
		public int stageId { get; set; }




		/// <summary>
		/// This value is read from the excel
		/// </summary>
		[CSVData ("backgroundId", Translator = "StringToInt")]
		[ProtoMember (25)]
		[Required]
		public int backgroundId {
			get;
			set;
		}

		/// <summary>
		/// this is a special category, does not appear in any chapter, but appear directly in campaign list. This stage can also have double exp and double drop event
		/// </summary>
		[ProtoMember (28)]
		[CSVData ("isExtra", Translator = "StringToTFBool")]
		[Required]
		public bool isExtra { get; set; }

		/// <summary>
		/// Unlock conditions. This excel entity hold Dictionary (enum with key. 
		/// </summary>
		[ProtoMember (35)]
		[CSVData ("unlock", Translator = "StringToCampaignCondition")]
		[Required]
		public Dictionary<CampaignCondition,List<string>> unlock { get; set; }




		[CSVData ("strRequireHeroProperties")]
		[ProtoMember (37)]
		public string strRequireHeroProperties { get; set; }

		[NotMapped]
		List<string> _requireHeroProperties;
		[NotMapped]
		public List<string> requireHeroProperties {
			get {
				if (_requireHeroProperties == null) {
					// Parsed once from strRequireHeroProperties and then cached. Later changes to
					// the string are not seen.
					_requireHeroProperties = (List<string>)StringToStringList (strRequireHeroProperties);
				}
				return _requireHeroProperties;
			}
		}



		/// <summary>
		/// This describe this stage's replayable type, for example stage, just allowed to play once, Event Stage - allow you to replay until you start, extra stage - replay anytime you want. 
		/// </summary>
		[ProtoMember (40)]
		[CSVData ("campaignReplayAbleType", Translator = "StringToEnumObject", EnumType = typeof (CampaignReplayAbleType))]
		[Required]
		public CampaignReplayAbleType campaignReplayAbleType { get; set; }




		/// <summary>
		/// a complete clear bonus is one time bonus for complete initial clear, because it was once a bonus for complete the stage. This is available only for stage and extra stage.
		/// </summary>
		[CSVData ("clearBonusItems", Translator = "StringToItemList")]
		[ProtoMember (42)]
		public List<ItemDBEntity> clearBonusItems {
			get;
			set;
		}

		[ProtoMember (44)]
		[CSVData ("stageCompleteItems", Translator = "StringToItemList")]
		public List<ItemDBEntity> stageCompleteItems { get; set; }

		public string getStageCompleteText { 
			get {
				return Localizer.GetLocalization (s_StageCompleteTextCategory, ID, true);
			}
		}


		[ProtoMember (46)]
		[StringLength (100)]
		[CSVData ("icon")]
		[Required]
		public string icon {
			get;
			set;
		}

		static string s_CampaignStageNameCategory = "CampaignStageNameCategory";
		static string s_CampaignStageDescCategory = "CampaignStageDescCategory";
		public string getName {
			get {
				return Localizer.GetLocalization (s_CampaignStageNameCategory, ID, true);
			}
		}

		public string getDescription { 
			get {
				return Localizer.GetLocalization (s_CampaignStageDescCategory, ID, true);
			}
		}

		#endregion




		#region Asset related properties


		[CSVData ("enteringEnergy", Translator = "StringToInt")]
		[ProtoMember (50)]
		[Required]
		public int enteringEnergy {
			get;
			set;
		}

		[CSVData ("victoryEnergy", Translator = "StringToInt")]
		[ProtoMember (60)]
		[Required]
		public int victoryEnergy {
			get;
			set;
		}

		public int totalEnergy {
			get {
				return enteringEnergy + victoryEnergy;
			}
		}

		[CSVData ("enteringItem", Translator = "StringToItemList")]
		[Required]
		[ProtoMember (63)]
		public List<ItemDBEntity> enteringItem {
			get;
			set;
		}

		[CSVData ("victoryItem", Translator = "StringToItemList")]
		[ProtoMember (66)]
		[Required]
		public List<ItemDBEntity> victoryItem {
			get;
			set;
		}

		[NotMapped]
		public List<ItemDBEntity> totalItem {
			get {
				// The list is built once and cached, so later changes to enteringItem or
				// victoryItem do not show here. New entities are created, so adding quantities
				// together never changes the source lists.
				if (_totalItem == null) {
					_totalItem = new List<ItemDBEntity> ();
					if (enteringItem != null) {
						foreach (var item in enteringItem) {
							// Entries with the same itemId, within or across the two lists, are
							// merged into one entry with the quantities added up.
							var existItem = _totalItem.Find (i => i.itemId == item.itemId);
							if (existItem != null) {
								existItem.quantity += item.quantity;
							} else {
								_totalItem.Add (new ItemDBEntity (item.itemId, item.quantity, 0));
							}
						}
					}

					if (victoryItem != null) {
						foreach (var item in victoryItem) {
							var existItem = _totalItem.Find (i => i.itemId == item.itemId);
							if (existItem != null) {
								existItem.quantity += item.quantity;
							} else {
								_totalItem.Add (new ItemDBEntity (item.itemId, item.quantity, 0));
							}
						}
					}


				}
				return _totalItem;
			}
		}

		[NotMapped]
		List<ItemDBEntity> _totalItem;






		#endregion







		#region gameplay related








		[CSVData ("playerExp", Translator = "StringToInt")]
		[ProtoMember (70)]
		[Required]
		public int playerExp {
			get;
			set;
		}

		[CSVData ("heroExp", Translator = "StringToInt")]
		[ProtoMember (73)]
		[Required]
		public int heroExp {
			get;
			set;
		}





		[CSVData ("stageWaveIdList", Translator = "StringToIntList")]
		[ProtoMember (75)]
		public List<int> stageWaveIdList { get; set; }

		[NotMapped]
		List<StageWaveExcelEntity> _stageWaveList;

		/// <summary>
		/// new Database design feature internal use only
		/// </summary>
		[NotMapped]
		public List<StageWaveExcelEntity> stageWaveList {
			get {
				// The list is rebuilt whenever it is empty, not only when it is null. So a stage
				// whose wave ids all fail to resolve repeats the lookup on every read.
				if (_stageWaveList == null || _stageWaveList.Count == 0) {


					_stageWaveList = new List<StageWaveExcelEntity> ();
					foreach (var id in stageWaveIdList) {
						var stage = DataWithIDManager<StageWaveExcelEntity, int>.Instance.GetDataByID (id);
						if (stage != null) {

							//each wave knows its base level, so its monster data can be looked up by base level and id during game play
							stage.SetBaseLevel (this.baseMonsterLevel);
							_stageWaveList.Add (stage);


						}
					}

				}
				return _stageWaveList;
			}
		}




		[CSVData ("baseMonsterLevel", Translator = "StringToInt")]
		[Required]
		[ProtoMember (76)]
		public int baseMonsterLevel { get; set; }

		[CSVData ("displayMonsterList", Translator = "StringToIntList")]
		[ProtoMember (78)]
		[NotMapped]
		public List<int> displayMonsterList { get; set; }

		[NotMapped]
		List<MonsterExcelEntity> _displayMonsterDataList;
		[NotMapped]
		public List<MonsterExcelEntity> displayMonsterDataList {
			get {
				if (_displayMonsterDataList == null) {
					_displayMonsterDataList = new List<MonsterExcelEntity> ();
					foreach (var id in displayMonsterList) {

						var monsterEntity = MonsterExcelManager.Instance.GetDataByID (id);
						if (monsterEntity != null) {
							_displayMonsterDataList.Add (monsterEntity);
						}
					}
				}
				return _displayMonsterDataList;
			}
		}

		[ProtoMember (80)]
		[CSVData ("displayDropItems", Translator = "StringToIntList")]
		[NotMapped]
		public List<int> displayDropItems {
			get;
			set;
		}





		[NotMapped]
		[CSVData ("realDropItems", Translator = "StringToDropGroupList")]
		[ProtoMember (90)]
		public List<DropItemListGroup> realDropItems {
			get;
			set;
		}




		[ProtoMember (92)]
		[NotMapped]
		[CSVData ("coopHostDrops", Translator = "StringToDropGroupList")]
		public List<DropItemListGroup> coopHostDrops {
			get;
			set;
		}




		[ProtoMember (94)]
		[CSVData ("coopClientDrops", Translator = "StringToDropGroupList")]
		[NotMapped]
		public List<DropItemListGroup> coopClientDrops {
			get;
			set;
		}


		/// <summary>
		/// There can be no reason to not allow refresh, in case of swap
		/// </summary>
		[CSVData ("isAllowToRefresh", Translator = "StringToTFBool")]
		[Required]
		[ProtoMember (100)]
		public bool isAllowToRefresh {
			get;
			set;
		}



		[CSVData ("isAllowToSweep", Translator = "StringToTFBool")]
		[Required]
		[ProtoMember (110)]
		public bool isAllowToSweep {
			get;
			set;
		}



		[Required]
		[ProtoMember (130)]
		[CSVData ("BGM")]
		[StringLength (100)]
		public string BGM {
			get;
			set;
		}



		[CSVData ("TimeLimit", Translator = "StringToInt")]
		[Required]
		[ProtoMember (140)]
		public int TimeLimit {
			get;
			set;
		}
		/// <summary>
		/// When a new stage is entered, play this, none = -1
		/// </summary>
		[ProtoMember (150)]
		[Required]
		[CSVData ("storyStart", Translator = "StringToIntNullReturnNegative")]
		public int storyStart {
			get;
			set;
		}

		/// <summary>
		/// When one monster away from winning condition, this story is played
		/// </summary>
		[ProtoMember (153)]
		[CSVData ("storyBeforeLast", Translator = "StringToIntNullReturnNegative")]
		[Required]
		public int storyBeforeLast {
			get;
			set;
		}

		/// <summary>
		/// when you win condition, this story is played
		/// </summary>
		[CSVData ("storyFinish", Translator = "StringToIntNullReturnNegative")]
		[ProtoMember (156)]
		[Required]
		public int storyFinish {
			get;
			set;
		}

		/// <summary>
		/// When you fail, this story is played
		/// </summary>
		[CSVData ("storyLose", Translator = "StringToIntNullReturnNegative")]
		[ProtoMember (158)]
		[Required]
		public int storyLose {
			get;
			set;
		}


		//data actually used in game play

		[ProtoMember (201)]
		[NotMapped]
		[CSVData ("campaignStarRule1", Translator = "StringToCampaignStarData")]
		public CampaignStarData campaignStarRule1 { get; set; }

		static string s_CampaignStageBonusCategory = "StageBonusTextCategory";

		public string getBonusText { 
			get {
				// Unlike the other texts, this one passes false as the third argument.
				return Localizer.GetLocalization (s_CampaignStageBonusCategory, ID, false);
			}
		}

		[ProtoMember (202)]
		[NotMapped]
		[CSVData ("campaignStarRule2", Translator = "StringToCampaignStarData")]
		public CampaignStarData campaignStarRule2 { get; set; }

		[ProtoMember (203)]
		[NotMapped]
		[CSVData ("campaignStarRule3", Translator = "StringToCampaignStarData")]
		public CampaignStarData campaignStarRule3 { get; set; }

		static string s_CampaignStageConditionCategory = "CampaignStageCondition";



		public string getConditionText { 
			get {
				// The condition text is keyed by the raw property string, not by the stage ID.
				return Localizer.GetLocalization (s_CampaignStageConditionCategory, strRequireHeroProperties, true);
			}
		}




		[Required]
		[ProtoMember (210)]
		[CSVData ("isAbleToUseFriend", Translator = "StringToTFBool")]
		public bool isAbleToUseFriend {
			get;
			set;
		}
		[Required]
		[ProtoMember (220)]
		[CSVData ("isAbleToCoop", Translator = "StringToEnumObject", EnumType = typeof (CampaignCoopType))]
		public CampaignCoopType isAbleToCoop {
			get;
			set;
		}

		[Required]
		[ProtoMember (230)]
		[CSVData ("isCoopJoinNeedEnergy", Translator = "StringToTFBool")]
		public bool isCoopJoinNeedEnergy {
			get;
			set;
		}

		[ProtoMember (240)]
		[NotMapped]
		[CSVData ("loadingPictureGroup")]
		public string loadingPictureGroup {
			get;
			set;
		}


		#endregion





		// --------------------- EXTERNAL UPDATE XENOSCRIPT EXCEL ------------

		/// <summary>
		/// This is only for xenoscript excel, this is temporary
		/// </summary>
		[Required]
		[Key]
		public int xs_stage_key { get; set; }


		[Required]
		public bool xs_is_enable { get; set; }

		[StringLength (100)]
		[ProtoMember (1010)]
		[Required]
		public string xs_name { get; set; }


		[Required]
		[StringLength (300)]
		[ProtoMember (1020)]
		public string xs_description { get; set; }

		/// <summary>
		/// Retrieved from xenoscript monster stage.csv
		/// </summary>
		[ProtoMember (1040)]
		public List<XS_MonsterDBEntity> xsMonsterList { get; set; }



		/// <summary>
		/// Retrieved from xenoscript monster stage.csv
		/// </summary>
		[ProtoMember (1050)]
		public List<XS_ItemDropDBEntity> xsItemDropList { get; set; }
		public void absorbMonstersAndDropItems (List<XS_MonsterDBEntity> monsters, List<XS_ItemDropDBEntity> itemDrops)
		{
			this.xsMonsterList = monsters;
			this.xsItemDropList = itemDrops;

		}


		/// <summary>
		/// Clear other drop items and fill in with loaded item list (from xenoscript database)
		/// </summary>
		public void fillItemDrop ()
		{
			// When the xenoscript drop list is null or empty, the existing display and real drops
			// are left unchanged. Otherwise both are replaced.
			if (xsItemDropList != null && xsItemDropList.Count > 0) {
				
				//pack the item. these drop item is different from existing drop item. because things like energy and player exp due, exp are not visible in stage list UI. Loot item can be present.
				displayDropItems = new List<int> ();
				realDropItems = new List<DropItemListGroup> ();
				DropItemListGroup dropItemList = new DropItemListGroup ();

				// All Real drops go into one group that holds one list with groupChance 1. Each
				// drop entry keeps its own odds.
				DropItemListData dropItemListData = new DropItemListData{ dropExcelEntityId = "xs_real_temp", groupChance = 1 };
				dropItemListData.excelEntity = new DropItemListEntity ();
				dropItemListData.excelEntity.id = "xs_real_temp";
				dropItemListData.excelEntity.dropItemsData = new List<DropItemEntry> ();
				dropItemList.dropItemListDataList.Add (dropItemListData); 
				realDropItems.Add (dropItemList);



			

				foreach(var xsdrop in xsItemDropList){
					if (xsdrop.xsDropType == XS_ItemDropType.Display) {
						displayDropItems.Add (xsdrop.itemId);
					} else if (xsdrop.xsDropType == XS_ItemDropType.NormalDrop) {

						// Sweep entries are read but not added to either list.
						dropItemListData.excelEntity.dropItemsData.Add (xsdrop.getDropItemEntry ());
					} else if (xsdrop.xsDropType == XS_ItemDropType.Sweep) {

					}


				}
			}
		}
	


		#region UI related function

		public CampaignChapterExcelEntity getChapterExcelEntity {
			get {
				return CampaignChapterExcelManager.Instance.GetDataByID (this.chapterId);
			}
		}
		/// <summary>
		/// This is a UI function item drop for display
		/// </summary>
		/// <value>The display items entity.</value>
		List<ItemDBEntity> _displayDropItemsEntity;
		public List<ItemDBEntity> displayDropItemsEntity {
			get {
				if (_displayDropItemsEntity == null) {
					_displayDropItemsEntity = new List<ItemDBEntity> ();
					foreach (var id in displayDropItems) {
						ItemDBEntity item = new ItemDBEntity ();
						item.itemId = id;
						_displayDropItemsEntity.Add(item);
					}
				}
				return this._displayDropItemsEntity;
			}
		}



		List<ItemDBEntity> _displayCoopDropItemsEntity;
		/// <summary>
		/// UI function real drop item for display - because drop group is going to be repeated, we remove repeated.
		/// </summary>
		/// <value>The display items entity.</value>
		public List<ItemDBEntity> displayCoopDropItemsEntity {
			get {
				if (_displayCoopDropItemsEntity == null) {
					_displayCoopDropItemsEntity = new List<ItemDBEntity> ();
					List<int> ids = new List<int> ();
					// Item ids are collected from every coop client drop group without repeats, in
					// order of first appearance. Each list's excelEntity must be set, or this
					// throws.
					foreach (var group in coopClientDrops) {
						foreach (var list in group.dropItemListDataList) {

							foreach (var itemEntry in list.excelEntity.dropItemsData) {
								if (!ids.Contains (itemEntry.itemId)) {
									ids.Add (itemEntry.itemId);
								}

							}
						}
					}

					foreach (var id in ids) {
						ItemDBEntity item = new ItemDBEntity ();
						item.itemId = id;
						_displayCoopDropItemsEntity.Add (item);
					}
				}
				return this._displayCoopDropItemsEntity;
			}
		}


		/// <summary>
		/// Get the actual reward on this stage. initial, second, any chance
		/// </summary>
		/// <returns>The random drop items.</returns>
		public List<ItemDBEntity> getRandomItems (List<DropItemListGroup> dropGroups)
		{

			List<ItemDBEntity> realDrops = new List<ItemDBEntity> ();
			// dropGroups must not be null, or the loop throws. An empty list returns an empty
			// result.
			foreach (var dropGroup in dropGroups) {
				List<ItemDBEntity> drops = dropGroup.getRandomItems ();
				realDrops.AddRange (drops);

			}

			//now we are going to reorganize things
			Dictionary<int, ItemDBEntity> counter = new Dictionary<int, ItemDBEntity> ();


			// The first drop seen for each itemId becomes the stored entity. Later drops with the
			// same id add their quantity and quantityPoint into it, so the returned list holds one
			// entry per item id. The order follows first appearance in the dictionary.
			foreach (var drop in realDrops) {
				if (!counter.ContainsKey (drop.itemId)) {
					counter.Add (drop.itemId, drop);

				} else {
					
					counter [drop.itemId].quantity += drop.quantity;
					counter [drop.itemId].quantityPoint += drop.quantityPoint;
				}

			}

		

			return counter.Select (a => a.Value).ToList ();
		}

		/// <summary>
		/// Get the actual item that a user got from winning this battle
		/// </summary>
		/// <returns>The random drop items.</returns>
		public List<ItemDBEntity> getRandomDropItems ()
		{
			return getRandomItems (realDropItems);

		}

		public List<ItemDBEntity> getRandomSweepItems ()
		{

			List<ItemDBEntity> result = new List<ItemDBEntity> ();
			if (this.heroExp > 0) {
				// Quick clear turns hero exp into hero exp potions at 2.7 per point, rounded to
				// the nearest whole number. Example: heroExp 10 gives 27 potions. If heroExp is 0
				// or less, the result is empty.
				result.Add(new ItemDBEntity(GameDefinitions.Instance.ITEM_HERO_EXP_POTION_ID, Convert.ToInt32(Math.Round(this.heroExp * 2.7,0)),0));
			}

			return result;
		}



	

		#endregion



		#region CUSTOM TRANSLATOR from csv to Database value


		public object StringToDropGroupList (string str)
		{
			List<StringList> strLists = (List<StringList> )StringToListOfStringList (str);

			List<DropItemListGroup> resultList = new List<DropItemListGroup> ();
			foreach (var strList in strLists) {
				DropItemListGroup dropGroup = stringListToDropListGroup (strList);
				if (dropGroup != null) {
					resultList.Add (dropGroup);
				}

			}


			return resultList;



		}

		private DropItemListGroup stringListToDropListGroup (StringList strList)
		{  //"2=100;3=100;1=100";

			DropItemListGroup result = new DropItemListGroup ();
			// An empty string list gives null, and the caller drops it, so no empty groups are
			// kept.
			if (strList.List.Count > 0) {
				foreach (var str in strList.List) {
					DropItemListData itemEntry = stringToDropListEntry (str);
					if (itemEntry != null) {
						result.dropItemListDataList.Add (itemEntry);
					}
				}
				return result;
			} else {
				return null;
			}

		}


		private DropItemListData stringToDropListEntry (string str)
		{
			// The expected format is "dropId=chance". If the "=" is missing or the chance is not
			// an int, the entry is skipped because null is returned.
			string[] splitByEqual = str.Split (new char[]{ '=' });
			try {
				return new DropItemListData () {
					dropExcelEntityId = splitByEqual [0], groupChance = Convert.ToInt32 (splitByEqual [1])
				};
			} catch (Exception) {
				return null;
			}
		}



		public object StringToCampaignStarData (string str)
		{
		
			CampaignStarData result = new CampaignStarData ();

			List<string> strList = (List<string>)StringToStringList (str);

			// The first token is the rule type and the rest are its parameters. An empty string
			// returns a default CampaignStarData with requiementParams left unset.
			if (strList.Count > 0) {

				result.ruleType = (CampaignStarRuleType)StringToEnumObject (strList [0], typeof (CampaignStarRuleType));
				result.requiementParams = new List<string> ();
				for (int i = 1; i < strList.Count; ++i) {
					result.requiementParams.Add (strList [i]);
				}
			}
			return result;
		}

		public object StringToItemList(string str){
			str = str.Replace ("\n", string.Empty);
			str = str.Replace ("\r", string.Empty);
			// Line breaks are stripped so cells that wrap in the spreadsheet still parse. The null
			// check comes after Replace, so a null string throws before it is reached.
			if (str == string.Empty || str == null) {
				return new List<ItemDBEntity>();
			}
			DataBase db = new DataBase ();
			List<ItemDBEntity> result = new List<ItemDBEntity> ();
			List<StringList> strLists = (List<StringList>)db.StringToListOfStringList (str);
			foreach (var item in strLists) {
				// Each item needs exactly two tokens, an id and a quantity. Entries of any other
				// length, or with values that are not numbers, are skipped.
				if (item.List.Count == 2) {
					try {
						ItemDBEntity entity = new ItemDBEntity ();
						entity.itemId = Convert.ToInt32(item.List [0]);
						entity.quantity = Convert.ToInt32 (item.List [1]);
						result.Add (entity);
					} catch (Exception) {
						continue;
					}

				}
			}
			return result;

		}

		public object StringToCampaignCondition(string str){
			Dictionary<CampaignCondition, List<string>> result = new Dictionary<CampaignCondition, List<string>> ();
			str = str.Replace ("\n",string.Empty);
			str = str.Replace ("\r", string.Empty);

			if (str == string.Empty || str == null) {
				return result;
			}
			List<StringList> items = (List<StringList>)StringToListOfStringList (str);
			foreach (var item in items) {
				try{
					// If a condition name is unknown, or a condition appears twice, an exception
					// is thrown and that entry is silently skipped. The first duplicate is kept.
					CampaignCondition key = (CampaignCondition)Enum.Parse(typeof(CampaignCondition), item.List[0]);
					List<string> value = new List<string>();
					for (int i = 1; i < item.List.Count; i++) {
						value.Add (item.List[i]);
					}
					result.Add (key, value);
				} catch (Exception) {
				}
			}
			return result;
		}

		#endregion


		#region Checker function


		public bool isAllowToEnter (HeroExcelEntity hero)
		{

			// A stage with no required hero properties lets any hero in.
			if (this.requireHeroProperties == null || this.requireHeroProperties.Count == 0) {
				return true;
			}
			// A hero is enough if it has any one of the required properties. All are not needed.
			foreach (var needType in this.requireHeroProperties) {

				if (hero.heroProperties.Contains (needType)) {
					return true;
				}
			}

			return false;

		}

		public bool isAllowToEnter (HeroTeamDBEntity heroTeam)
		{


			// Every team member and the mercenary, if one is set, must each pass the single hero
			// check.
			foreach (var hero in heroTeam.getHeroExcelList()) {
				if (!isAllowToEnter (hero)) {
					return false;
				}
			}
			if (heroTeam.mercenaryData != null) {
				// The mercenary check reads item2.heroExcelEntity, so that pair must be filled in
				// whenever mercenaryData is set.
				if (!isAllowToEnter (heroTeam.mercenaryData.item2.heroExcelEntity)) {
					return false;
				}	

			}
			return true;
		}






		#endregion



		#region Unlock and chapter related. The excel contains all the requirement rules to play this stage, but only the lowest level condition is taken as the required level

		public string episodeId {
			get {
				return this.getChapterExcelEntity.episodeId;
			}
		}


		/// <summary>
		/// Important thing here. This means the true required level. Because this entity has multiple levels condition. but we are going to consider only levels to match
		/// </summary>
		public int requireLevel {
			get {
				// -1 means the value has not been computed yet. The result is cached after the
				// first read, so later changes to unlock are not seen.
				if (_requireLevel < 0) {
					int minLevel = 1;
					foreach (var u in this.unlock) {
						if (u.Key == CampaignCondition.Level) {
							// Only the first parameter of each Level condition is read. It must
							// parse as an int, or this getter throws.
							int thisCondition = int.Parse (u.Value [0]);
							// The "minLevel == 1" test makes the first Level condition replace the
							// starting value of 1, even when that condition is higher than 1.
							// After that, only lower values replace it. If no Level condition
							// exists, the result stays 1.
							if (thisCondition < minLevel || minLevel == 1) {
								minLevel = thisCondition;
							}
						}
					}
					_requireLevel = minLevel;
				}
				return _requireLevel;
			}
		}



		public int maximumQuota {
			get {
				return getChapterExcelEntity.maximumQuota;
			}
		}


		public bool isAbleToEncountRaidBoss {
			get {
				return getChapterExcelEntity.isAbleToEncountRaidBoss;
			}
		}


		#endregion








		// -------------------- RECOMMAND POWER -- TOTAL RECOMMAND POWER BASED ON THE BASE MONSTER LEVEL OF THIS STAGE
		public int recommandPower {
			get {
				
				// Recommended power from base monster level L: log base 1.07 of 600*1.07^(L-1)
				// equals (L-1) + log_1.07(600), roughly L + 93.5. That value is cubed, divided by
				// 50000, rounded to a whole number, then multiplied by 150. Example: L = 1 gives
				// about 94.5^3 / 50000 = 16.9, which rounds to 17, so the result is 2550. The
				// rounding happens before the multiply by 150, so the result is always a multiple
				// of 150.
				int result = (int)(System.Math.Round (System.Math.Pow (System.Math.Log(600d * System.Math.Pow (1.07, this.baseMonsterLevel-1), 1.07), 3)/50000,0))*150;


				return result;
			}
		}





		#region Debug Function
		public override string ToString ()
		{
			return this.chapterId + " " + this.stageId + " " + this.getName;
		}
		#endregion


	}


}
