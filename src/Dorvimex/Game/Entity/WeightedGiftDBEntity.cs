/*
 * Per-player record of a weighted gift offer, stored in the weighted_gift table and serialized
 * with protobuf. The rolled item lists are kept as delimited strings, which giftItemList and
 * bonusItemList parse into dictionaries of group rows mapped to item rows, looked up through the
 * excel managers. GetRandomItem performs excelData.count draws, each from the bonus list or the
 * normal list as isNormalDraw decides, and moves bonusCounter forward or resets it after each
 * draw. AvailableTime and NextRefreshTime are worked out from lastCheckTime plus the duration and
 * interval settings on the excel row.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;

namespace Dorvimex.Game.Entity
{
    [Table("weighted_gift")]
    [ProtoContract]
    public class WeightedGiftDBEntity
    {
    //Constructor
        public WeightedGiftDBEntity(){}

        /// <summary>
        /// Copies the player's key and takes the player's synchronized time as lastCheckTime. Both
        /// item strings stay null, so the list getters return empty dictionaries until something
        /// assigns them.
        /// </summary>
        public WeightedGiftDBEntity(PlayerData playerData, int weightedGiftId)
        {
            this.playerKey = playerData.playerDBEntity.playerKey;                
            this.weightedGiftId = weightedGiftId;
            this.lastCheckTime = playerData.synchronizedNowTime;
            this.alreadyBuyAmount = 0;
            this.bonusCounter = 0;
        }

    //property
        [Key]
        [ProtoMember(10)]
        public int giftKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity playerDBEntity { get; set;}

        [Required]
        [ProtoMember(20)]
        public int playerKey { get; set; }
        
        [ProtoMember(30)]
        public int weightedGiftId { get; set; }

        /// <summary>
        /// The lookup runs again on every access and is not cached, so each property below that
        /// reads excelData repeats it.
        /// </summary>
        public WeightedGiftExcelEntity excelData { get{ return WeightedGiftExcelManager.Instance.GetDataByID(this.weightedGiftId);}}

        /// <summary>
        /// The format is "groupId:itemId:itemId;groupId:itemId", so "3:10:11;5:20" means group 3
        /// holds items 10 and 11 and group 5 holds item 20.
        /// </summary>
        [ProtoMember(40)]
        public string stringOfItemList { get; set;}

        [NotMapped]
        public Dictionary<WeightedGiftGroupExcelEntity, List<WeightedGiftItemExcelEntity>> giftItemList 
        {
            get
            {
                Dictionary<WeightedGiftGroupExcelEntity, List<WeightedGiftItemExcelEntity>> result = new Dictionary<WeightedGiftGroupExcelEntity, List<WeightedGiftItemExcelEntity>>();

                // A null or empty string counts as no items and gives an empty dictionary, not an
                // exception.
                if (stringOfItemList == null || stringOfItemList == string.Empty){
                    return result;
                }
                string[] oneGroupIdAndItemListString = stringOfItemList.Split(';');
                foreach (var chunk in oneGroupIdAndItemListString)
                {   
                    string[] oneGroupIdWithItemListIdArray = chunk.Split(':');
                    WeightedGiftGroupExcelEntity oneGroup =WeightedGiftGroupExcelManager.Instance.GetDataByID(int.Parse(oneGroupIdWithItemListIdArray[0]));
                    // If the same group id appears in two chunks, both chunks add to one list
                    // instead of causing a duplicate-key error.
                    if (!result.ContainsKey(oneGroup))
                    {
                        result.Add(oneGroup, new List<WeightedGiftItemExcelEntity>());
                    }
                    // Entry 0 is the group id and the rest are item ids, so a chunk such as "3"
                    // gives group 3 an empty list; an id that is not a number makes int.Parse
                    // throw.
                    for(int i = 1; i < oneGroupIdWithItemListIdArray.Length; i++){
                        WeightedGiftItemExcelEntity oneItem = WeightedGiftItemExcelManager.Instance.GetDataByID(int.Parse(oneGroupIdWithItemListIdArray[i]));
                        result[oneGroup].Add(oneItem);
                    }                    
                }
                return result;
            }
            set
            {
                // Aggregate is called without a seed, so an empty dictionary, or a group with an
                // empty item list, throws; callers must pass at least one group, and every group
                // needs at least one item.
                this.stringOfItemList = value
                    .Select(w => w.Key.id + ":" + w.Value.Select(a => a.id.ToString()).Aggregate((a , b) => a + ":" + b))
                    .Aggregate((a , b) => a + ";" + b);
            }
        }

        [ProtoMember(45)]
        public string stringOfBonusItemList { get; set;}

        [NotMapped]
        public Dictionary<WeightedGiftGroupExcelEntity, List<WeightedGiftItemExcelEntity>> bonusItemList 
        {
            get
            {
                Dictionary<WeightedGiftGroupExcelEntity, List<WeightedGiftItemExcelEntity>> result = new Dictionary<WeightedGiftGroupExcelEntity, List<WeightedGiftItemExcelEntity>>();

                if (stringOfBonusItemList == null || stringOfBonusItemList == string.Empty){
                    return result;
                }
                string[] oneGroupIdAndItemListString = stringOfBonusItemList.Split(';');
                foreach (var chunk in oneGroupIdAndItemListString)
                {   
                    string[] oneGroupIdWithItemListIdArray = chunk.Split(':');
                    WeightedGiftGroupExcelEntity oneGroup =WeightedGiftGroupExcelManager.Instance.GetDataByID(int.Parse(oneGroupIdWithItemListIdArray[0]));
                    if (!result.ContainsKey(oneGroup))
                    {
                        result.Add(oneGroup, new List<WeightedGiftItemExcelEntity>());
                    }
                    for(int i = 1; i < oneGroupIdWithItemListIdArray.Length; i++){
                        WeightedGiftItemExcelEntity oneItem = WeightedGiftItemExcelManager.Instance.GetDataByID(int.Parse(oneGroupIdWithItemListIdArray[i]));
                        result[oneGroup].Add(oneItem);
                    }                    
                }
                return result;
            }
            set
            {
                // An empty dictionary is stored as an empty string, which the getter reads back as
                // no bonus list. A group with no items still reaches the unseeded Aggregate below.
                if (value.Count == 0)
                {
                    this.stringOfBonusItemList =string.Empty;
                }
                else
                {
                    this.stringOfBonusItemList = value
                    .Select(w => w.Key.id + ":" + w.Value.Select(a => a.id.ToString()).Aggregate((a , b) => a + ":" + b))
                    .Aggregate((a , b) => a + ";" + b);                    
                }
            }
        }

        /// <summary>
        /// Selects the list that the next single draw in GetRandomItem will use.
        /// </summary>
        [NotMapped]
        public Dictionary<WeightedGiftGroupExcelEntity, List<WeightedGiftItemExcelEntity>> nextItemList{ get { return isNormalDraw ? giftItemList : bonusItemList;}}

        [NotMapped]                
        public Dictionary<WeightedGiftGroupExcelEntity, List<WeightedGiftItemExcelEntity>> showItemList
        { 
            get 
            {
                // Shows the bonus list ahead of time when the next batch of excelData.count draws
                // will reach bonusCount: with bonusCounter 3, count 2 and bonusCount 5, 3 + 2 >=
                // 5, so the bonus list is shown.
                if (bonusItemList.Count > 0 && bonusCounter + excelData.count >= excelData.bonusCount){
                    return bonusItemList; 
                }
                else{
                    return giftItemList;                    
                }
            }
        }
        
        /// <summary>
        /// AvailableTime and, through it, NextRefreshTime are measured from this time.
        /// </summary>
        [ProtoMember(50)]
        public DateTime lastCheckTime { get; set; }

        [ProtoMember(60)]
        public int alreadyBuyAmount { get; set; }

        /// <summary>
        /// Counts normal draws since the last bonus draw; isNormalDraw compares it with
        /// excelData.bonusCount.
        /// </summary>
        [ProtoMember(70)]
        public int bonusCounter {get;set;}

    //function   
        public List<ItemDBEntity> GetRandomItem()
        {
            // Each of the excelData.count draws builds its interval table again, because the
            // chosen list can change once bonusCounter is updated.
            List<ItemDBEntity> result = new List<ItemDBEntity>();            
            for (int i = 0; i < excelData.count; i++)
            {
                // Read inside the loop, not before it, because bonusCounter changes at the end of
                // each draw and that can turn the next draw into a bonus draw.
                Dictionary<WeightedGiftGroupExcelEntity, List<WeightedGiftItemExcelEntity>> currentList = nextItemList;
                
                List <DorvimexTuple<WeightedGiftItemExcelEntity, float, int>> intervalList = new List <DorvimexTuple<WeightedGiftItemExcelEntity, float, int>>();
                float intervalMaxValue = 0f;
                foreach (KeyValuePair<WeightedGiftGroupExcelEntity, List<WeightedGiftItemExcelEntity>> oneGroup in currentList)
                {
                    foreach(WeightedGiftItemExcelEntity oneItem in oneGroup.Value)
                    {
                        // Each item gets an equal share of its group's probability, added to a
                        // running upper bound. A group with probability 60 and 3 items, then a
                        // group with 40 and 1 item, give bounds 20, 40, 60 and 100.
                        intervalMaxValue += (oneGroup.Key.probability / oneGroup.Value.Count);   
                        var value = intervalMaxValue;
                        intervalList.Add(
                            new DorvimexTuple<WeightedGiftItemExcelEntity, float, int>
                            (
                                oneItem,
                                value,
                                oneGroup.Key.quantityMultiply
                            )       
                        );                                        
                    }
                    
                }

                // Chooses the first interval whose upper bound is greater than the random value.
                // With bounds 20, 40, 60 and 100 and a value of 45, the third item is picked; if
                // the list is empty, the maximum is 0 and this draw adds no item.
                var randomValue = RandomGenerator.nextFloat(0f, intervalMaxValue);
                foreach (var oneInterval in intervalList)
                {
                    if (oneInterval.item2 > randomValue)
                    {
                        // Quantity is the item's quantity times its group's multiplier times the
                        // gift-level multiplier; for example, 5 × 2 × 3 gives 15 items.
                        result.Add(new ItemDBEntity(oneInterval.item1.itemId, (oneInterval.item1.quantity * oneInterval.item3)*excelData.quantityMultiply, 0f));
                        break;
                    }
                }
                // Checked after the draw, but bonusCounter has not changed yet, so this matches
                // the decision made when the list was chosen: a bonus draw resets the counter and
                // a normal draw adds one.
                if (!this.isNormalDraw){
                    bonusCounter = 0;
                }
                else{
                    bonusCounter ++;
                }
                
            }
            return result;
        }

        public DateTime AvailableTime
        {
            get
            {
                // AllTime and any type not listed never expire and return DateTime.MaxValue.
                switch (this.excelData.durationType) {
                    case DurationType.AllTime:
                        return DateTime.MaxValue;
                    case DurationType.DurationByDay:
                        // Day-based durations count from midnight of the check date, so a check at
                        // 15:30 on day D with duration 2 ends at 00:00 on day D+2.
                        return lastCheckTime.Date.AddDays((double)excelData.duration);
                    case DurationType.DurationByMinute:
                        return lastCheckTime.AddMinutes((double)excelData.duration);
                    default:
                        return DateTime.MaxValue;

                }
            }
        }

        public DateTime NextRefreshTime
        {
            get
            {
                // The refresh time is the available time plus the trigger interval; with None, a
                // refresh can happen as soon as buying ends.
                switch (this.excelData.triggerIntervalsType) {
                    case TriggerIntervalsType.None:
                        return this.AvailableTime;
                    case TriggerIntervalsType.IntervalsByDay:
                        return AvailableTime.AddDays((double)excelData.triggerIntervals);
                    case TriggerIntervalsType.IntervalsByMinute:
                        return AvailableTime.AddMinutes((double)excelData.triggerIntervals);
                    default:
                        return AvailableTime;
                }
            }          
        }

        public bool IsAvailableToBuyAtTime(DateTime time)
        {
            // Strictly earlier: at exactly AvailableTime the gift can no longer be bought.
            return time < AvailableTime;
        }
        
        public bool IsAvailableToRefresh(DateTime time)
        {
            // Strictly later: from AvailableTime up to and including NextRefreshTime, neither
            // buying nor refreshing is allowed.
            return time > NextRefreshTime;
        }

        /// <summary>
        /// A draw is a bonus draw only when a bonus list exists and this draw brings bonusCounter +
        /// 1 to exactly bonusCount. With bonusCount 5, counter values 0 to 3 give normal draws, and
        /// at 4 the draw is a bonus and the counter resets, so every fifth draw is a bonus.
        /// </summary>
        public bool isNormalDraw{ get{ return bonusItemList.Count == 0 || !(bonusCounter+1 == excelData.bonusCount);}}
 
        public WeightedGiftItemExcelEntity targetItem
        {
            // Looks for a group flagged isTargetGroup in the bonus list first, then in the normal
            // list, and returns that group's first item; it returns null when no flagged group
            // with items exists.
            get
            {
                WeightedGiftGroupExcelEntity targetGroup = null;
                WeightedGiftItemExcelEntity targetItem = null;

                if (bonusItemList.Count > 0) 
                {
                    targetGroup = bonusItemList.Keys.FirstOrDefault(a=>a.isTargetGroup);
                    if (targetGroup != null) 
                    {
                        targetItem = bonusItemList[targetGroup].FirstOrDefault();
                    }
                }  
                if (targetItem == null) 
                {
                    targetGroup = giftItemList.Keys.FirstOrDefault(a=>a.isTargetGroup);
                    if (targetGroup != null) 
                    {
                        targetItem = giftItemList[targetGroup].FirstOrDefault();
                    }
                }        
                return targetItem;
            }
        }
    }
}
