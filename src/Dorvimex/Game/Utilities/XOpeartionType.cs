/*
 * Operation kinds grouped loosely by tens: general effects at 0–9 with 10 unused, mission packages
 * at 11–14, buyable offers at 21–23, and PVP and raid at 31–33. PaymentActivity is at 40, the gift
 * and puzzle kinds at 81–83, and Month at 99.
 */
namespace Dorvimex.Game.Utilities
{
	public enum XOpeartionType
	{
	    MessageOnly = 0,
	    IncreaseRatio = 1,
	    ItemExchange = 2,
	    PurchaseBonus = 3,
	    ExtraMission = 4,
	    ExtraDailyBonus = 5,
	    CampaignItemDrops = 6,
	    ExtraCampaign = 7,
	    ExtraGacha = 8,
	    ExtraRoulette = 9,
	    LeaderBoard = 11,
	    AccumPayment  = 12,
	    PackageMissionSub = 13,
	    PackageMissionMain = 14,
		BuyableGift = 21,
	    BuyableMonth = 22,
	    BuyableLevel = 23,
	    RivalSeason = 31,
	    RealPVP = 32,
	    RaidBoss = 33,
	    PaymentActivity = 40,
	    MilkGift = 81,
	    WeightedGift = 82,
	    Puzzle = 83,
	    Month = 99,
	}
}
