// Stand-in for the game's server: the heroes' operations (star, rank, leader, team, decoration,
// skill points, awaken, enchant, sigils). Where the project holds the rule (a GOP class) it runs on
// the server's copy of the player; set leader, set team, buy skill points, awaken level and rank up,
// enchant unlock and generate sigil have none, and are answered from the request, the player record
// and the tables.
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace StandInServer
{
    public partial class ServerOperations
    {
        partial void AddHeroRules()
        {
            On<HeroStarUpRequest>(r => new HeroStarUpResponse(Run(new HeroStarUpGOP(r.heroId)), r.heroId));
            On<HeroRankUpRequest>(r => new HeroRankUpResponse(Run(new HeroRankUpGOP(r.heroId)), r.heroId));
            On<ChangeDecorationRequest>(r =>
            {
                Player.tryToConstructDecorationTable();
                var results = new Dictionary<int, GameOPResultCode>();
                foreach (KeyValuePair<DecorationType, int> change in r.changeTable)
                {
                    results[change.Value] = Run(new ChangeDecorationGOP(change.Key, change.Value));
                }
                return new ChangeDecorationResponse(results);
            });
            On<SetLeaderRequest>(r =>
            {
                if (!Player.heroDictionary.ContainsKey(r.heroId))
                {
                    return new SetLeaderResponse(GameOPResultCode.HeroNotFound);
                }
                Player.playerDBEntity.LeaderHeroId = r.heroId;
                return new SetLeaderResponse(GameOPResultCode.Success);
            });
            On<SetHeroTeamRequest>(r =>
            {
                foreach (int heroId in r.heroTeam.heroList.Keys)
                {
                    if (!Player.heroDictionary.ContainsKey(heroId))
                    {
                        return new SetHeroTeamResponse(GameOPResultCode.HeroNotFound, r.heroTeam);
                    }
                }
                Player.setHeroTeam(r.heroTeam.heroTeamType, r.heroTeam, r.heroTeam.heroTeamIndex);
                return new SetHeroTeamResponse(GameOPResultCode.Success, r.heroTeam);
            });
            // Skill points bought: the day's next purchase, within the VIP level's count, for its
            // price in the cost item the client names; it gives the VIP level's full skill points.
            On<BuySkillPointRequest>(r =>
            {
                PlayerDBEntity player = Player.playerDBEntity;
                var price = new ItemDBEntity(player.getBuySkillCostItem().id, player.getNextBuySkillPointPrice());
                if (r.nextCount != player.skillPointBuyCount + 1)
                {
                    return new BuySkillPointResponse(GameOPResultCode.BuySPNextCountIsNotMatch, price, 0);
                }
                if (r.nextCount > player.VIPLevelData.vipExcelData.skillPointBuyCount)
                {
                    return new BuySkillPointResponse(GameOPResultCode.BuySPReachMaximumCount, price, 0);
                }
                GameOPResultCode result = Run(new DeleteItemGOP(price.itemId, price.quantity, true));
                if (!result.IsGeneralSuccsess())
                {
                    return new BuySkillPointResponse(result, price, 0);
                }
                Run(new RefreshSkillPointGOP());
                player.skillPointQuota += player.VIPLevelData.vipExcelData.maxSkillPoint;
                player.skillPointBuyCount = r.nextCount;
                return new BuySkillPointResponse(result, price, player.VIPLevelData.vipExcelData.maxSkillPoint);
            });
            On<HeroEnchantEquipRequest>(r => new HeroEnchantEquipResponse(Run(new HeroEnchantEquipGOP(r.heroId, r.equipPos, r.materialList)), r.heroId, r.equipPos));
            // The hero's next enchant row unlocks when the hero meets its conditions; its
            // attributes start at 0. The roll is the project's rule; the hero holds it until kept.
            On<HeroEnchantUnlockRequest>(r =>
            {
                HeroDBEntity hero;
                if (!Player.heroDictionary.TryGetValue(r.heroId, out hero))
                {
                    return new HeroEnchantUnlockResponse(GameOPResultCode.HeroNotFound, null);
                }
                HeroEnchantExcelEntity next = HeroEnchantExcelManager.Instance.getEnchantWeaponByHero(r.heroId).FirstOrDefault(e => !hero.enchantDic.ContainsKey(e.enchantId));
                if (next == null)
                {
                    return new HeroEnchantUnlockResponse(GameOPResultCode.EnchantAlreadyUnlock, hero);
                }
                if (!next.checkUnlock(hero, Player))
                {
                    return new HeroEnchantUnlockResponse(GameOPResultCode.NotMeetAwakenCondition, hero);
                }
                var enchant = new HeroEnchantData { heroId = r.heroId, enchantId = next.enchantId };
                foreach (AttributeType type in next.enchantAttribute.Keys)
                {
                    enchant.addParam(new EnchantDBEntity { heroKey = hero.heroKey, enchantId = next.enchantId, type = type });
                }
                hero.enchantDic[next.enchantId] = enchant;
                return new HeroEnchantUnlockResponse(GameOPResultCode.Success, hero);
            });
            On<HeroEnchantRequest>(r =>
            {
                var gop = new HeroEnchantGop(r.heroId, r.enchantId, r.isBoost);
                GameOPResultCode result = Run(gop);
                if (result.IsGeneralSuccsess())
                {
                    foreach (KeyValuePair<AttributeType, float> roll in gop.addValue)
                    {
                        Player.heroDictionary[r.heroId].enchantDic[r.enchantId].attributeDic[roll.Key].addValue = roll.Value;
                    }
                }
                return new HeroEnchantResponse(result, gop.addValue, new List<ItemDBEntity>());
            });
            On<ConfirmEnchantRequest>(r => new ConfirmEnchantResponse(Run(new ConfirmEnchantGOP(r.heroId, r.enchantId, r.isApply)), r.isApply));

            On<AwakenEquipLevelUpRequest>(r => new AwakenEquipLevelUpResponse(AwakenStep(r.heroId, r.tier, false), r.heroId));
            On<AwakenEquipRankUpRequest>(r => new AwakenEquipRankUpResponse(AwakenStep(r.heroId, r.tier, true), r.heroId));

            // The slot machine's rule takes the tickets; the sigils are drawn from the drop group's
            // tables as the sigil's own constructor draws them.
            On<GenerateRandomSigilRequest>(r =>
            {
                var gop = new UseSigilSlotMachineTicketGOP(r.count, r.usingCatTicketItemId, r.usingPosTicketItemId);
                GameOPResultCode result = Run(gop);
                var sigils = new List<SigilDBEntity>();
                if (result.IsGeneralSuccsess())
                {
                    SigilDropGroupExcelEntity group = SigilDropGroupExcelManager.Instance.GetDataByID(GameDefinitions.Instance.SIGIL_SLOT_MACHINE_GROUP_ID);
                    for (int i = 0; i < r.count; i++)
                    {
                        int star = SigilDropStarExcelManager.Instance.GetStarByGroupID(group.starGroup);
                        var sigil = new SigilDBEntity(Player.playerDBEntity.playerKey, star, gop.availableCat, gop.availablePos, group.avaiablePrefix);
                        sigil.sigilKey = Player.sigilList.Count == 0 ? 1 : Player.sigilList.Max(s => s.sigilKey) + 1;
                        Player.sigilList.Add(sigil);
                        sigils.Add(sigil);
                    }
                }
                return new GenerateRandomSigilResponse(result, sigils);
            });
            // The sigil's own rank-up: its chance, then its price in sigil gold by star.
            On<SigilRankUpRequest>(r =>
            {
                SigilDBEntity sigil = Player.sigilList.Find(s => s.sigilKey == r.sigilKey);
                if (sigil == null)
                {
                    return new SigilRankUpResponse(GameOPResultCode.ParamInvaild, null);
                }
                if (sigil.nextRankExcel == null)
                {
                    return new SigilRankUpResponse(GameOPResultCode.SigilReachMaxRank, sigil);
                }
                var pay = new DeleteItemGOP(GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID, sigil.nextRankExcel.requireList[sigil.star - 1], true);
                GameOPResultCode result = pay.checkDeletable(Player);
                if (!result.IsGeneralSuccsess())
                {
                    return new SigilRankUpResponse(result, sigil);
                }
                result = sigil.CheckIsAbleToRankUp();
                Run(pay);
                if (result == GameOPResultCode.Success)
                {
                    sigil.RankUp();
                }
                return new SigilRankUpResponse(result, sigil);
            });
        }

        /// <summary>
        /// An awakened tier's gear one level (or, at the top level, one rank) up: it pays the
        /// tier's materials as the tier panel lists them.
        /// </summary>
        GameOPResultCode AwakenStep(int heroId, int tier, bool rankUp)
        {
            HeroDBEntity hero;
            if (!Player.heroDictionary.TryGetValue(heroId, out hero))
            {
                return GameOPResultCode.HeroNotFound;
            }
            HeroAwakenEquipDBEntity awaken;
            if (!hero.awakenDic.TryGetValue(tier, out awaken))
            {
                return GameOPResultCode.NotReachAwakenLevel;
            }
            if (awaken.rank >= GameDefinitions.Instance.MAX_AWAKEN_RANK || rankUp != (awaken.Level >= GameDefinitions.Instance.MAX_AWAKEN_LEVEL))
            {
                return GameOPResultCode.AwakenLevelNotEnough;
            }
            List<ItemDBEntity> materials = rankUp
                ? HeroAwakenExcelManager.Instance.getRankUpMaterialList(heroId, tier, awaken.rank, awaken.Level)
                : HeroAwakenExcelManager.Instance.getLevelUpMaterialList(heroId, tier, awaken.rank, awaken.Level);
            foreach (ItemDBEntity material in materials)
            {
                GameOPResultCode check = new DeleteItemGOP(material.itemId, material.quantity, true).checkDeletable(Player);
                if (!check.IsGeneralSuccsess())
                {
                    return check;
                }
            }
            foreach (ItemDBEntity material in materials)
            {
                Run(new DeleteItemGOP(material.itemId, material.quantity, true));
            }
            if (rankUp)
            {
                awaken.rank++;
                awaken.Level = 0;
            }
            else
            {
                awaken.Level++;
            }
            return GameOPResultCode.Success;
        }
    }
}
