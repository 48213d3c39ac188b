/*
 * Holds the state of one rival round between two guilds: a round record, plus each guild's
 * personal records kept in a dictionary under its guild key. The constructor seeds an entry for
 * both guilds. GetProtectedDataByGuildKey produces a view for one guild in which the opponent's
 * records are stripped down. Settle gathers each side's heroes into a RivalRoundResult and stores
 * it on the record. Both methods need entries for both guild keys in the record.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using ProtoBuf;

[ProtoContract]
public class RivalSingleRoundData {
    [ProtoMember(10)]
    public XOperation_Rival_Record roundRecord;
    /// <summary>
    /// The outer key is a guild key, and each inner dictionary holds that guild's personal records.
    /// </summary>
    [ProtoMember(20)]
    public Dictionary<int, Dictionary<int, XOperation_Rival_PersonalRecord>> personRecordByGuildKey = 
        new Dictionary<int, Dictionary<int, XOperation_Rival_PersonalRecord>>();
	
	public RivalSingleRoundData() { }

    public RivalSingleRoundData(
        int serverId, int rivalRoundKey,
        int guild1Key, int guild2Key, bool isFakeOppenent = false) {
        roundRecord = new XOperation_Rival_Record();
        roundRecord.serverId = serverId;
        roundRecord.guild1Key = guild1Key;
        roundRecord.guild2Key = guild2Key;
        roundRecord.rivalRoundKey = rivalRoundKey;
        // Start time is local time from DateTime.Now. DateTime.MinValue for the end time and zero
        // points are the initial values.
        roundRecord.roundStartTime = DateTime.Now;
        roundRecord.roundEndTime = DateTime.MinValue;
        roundRecord.guild1Point = 0;
        roundRecord.guild2Point = 0;
        roundRecord.isFakeOppenent = isFakeOppenent;

        personRecordByGuildKey = new Dictionary<int, Dictionary<int, XOperation_Rival_PersonalRecord>>();
        // Passing the same key for both guilds makes this second Add throw ArgumentException.
        personRecordByGuildKey.Add(guild1Key, new Dictionary<int, XOperation_Rival_PersonalRecord>());
        personRecordByGuildKey.Add(guild2Key, new Dictionary<int, XOperation_Rival_PersonalRecord>());
    }

    public RivalSingleRoundData GetProtectedDataByGuildKey(int guildKey) {
        var aData = XOperation_RivalRoundManager.Instance.GetDataByID(roundRecord.rivalRoundKey);
        // The same instance comes back here, so a caller that edits the result edits the live
        // round.
        if (aData.isFinal) return this; // Final have no protection.

        var aRtn = new RivalSingleRoundData();
        aRtn.roundRecord = roundRecord;
        aRtn.personRecordByGuildKey = new Dictionary<int, Dictionary<int, XOperation_Rival_PersonalRecord>>();
        // The requesting guild's own dictionary is shared, not copied, and so is roundRecord. A
        // guildKey absent from the dictionary throws KeyNotFoundException here.
        aRtn.personRecordByGuildKey.Add(guildKey, personRecordByGuildKey[guildKey]);
        var aPerson = new Dictionary<int, XOperation_Rival_PersonalRecord>();
        // Any key other than guild1Key is treated as the guild 2 side, which makes guild 1 the
        // opponent.
        var aOpponentGuildKey = guildKey == roundRecord.guild1Key ? roundRecord.guild2Key.Value : roundRecord.guild1Key.Value;
        foreach (var item in personRecordByGuildKey[aOpponentGuildKey]) {
            var aRecord = new XOperation_Rival_PersonalRecord();
            aRecord.guildKey = item.Value.guildKey;
            aRecord.rivalRoundKey = item.Value.rivalRoundKey;
            aRecord.playerKey = item.Value.playerKey;
            // Opponent copies keep only the guild, round and player keys plus a hero holding just
            // its id. A record with no hero keeps heroData null.
            if (item.Value.heroData != null) {
                var aHero = new HeroDBEntity();
                aHero.heroId = item.Value.heroData.heroId;
                aRecord.heroData = aHero;
            }
            aPerson.Add(item.Key, aRecord);
        }
        aRtn.personRecordByGuildKey.Add(aOpponentGuildKey, aPerson);
        return aRtn;
    }

    /// <summary>
    /// A record counts toward a side only when heroData is non-null. The two lists reach
    /// RivalRoundResult in guild 1, guild 2 order.
    /// </summary>
    public RivalRoundResult Settle() {
        var aGuild1LivingHero = new List<HeroDBEntity>();
        foreach (var item in personRecordByGuildKey[roundRecord.guild1Key.Value].Values) {
            if (item.heroData != null) aGuild1LivingHero.Add(item.heroData);
        }

        var aGuild2LivingHero = new List<HeroDBEntity>();
        foreach (var item in personRecordByGuildKey[roundRecord.guild2Key.Value].Values) {
            if (item.heroData != null) aGuild2LivingHero.Add(item.heroData);
        }

        var aRoundData = roundRecord.rivalRound;
        // When the record has no round data attached, falls back to the manager lookup by round
        // key.
        if (aRoundData == null)
            aRoundData = XOperation_RivalRoundManager.Instance.GetDataByID(roundRecord.rivalRoundKey);

        var aRtn = new RivalRoundResult(aRoundData, aGuild1LivingHero, aGuild2LivingHero);
        // The result is written into roundRecord. Protected views share that record, so settling
        // one of them also updates the original's record.
        roundRecord.SetResult(aRtn);

        return aRtn;
    }
}
