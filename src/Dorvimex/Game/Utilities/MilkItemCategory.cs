/*
 * Item categories with no zero member, so default(MilkItemCategory) is not a named value. Main
 * kinds run 1–6 and Sub_ kinds run 11–20.
 */
namespace Dorvimex.Game.Utilities
{
	public enum MilkItemCategory
	{
	    SoulGem_R = 1,
	    SoulGem_SR = 2,
	    SoulGem_UR = 3,
	    Ticket_SR = 4,
	    Ticket_SRUR = 5,
	    Diamond = 6,

	    Sub_AwakenCrystal = 11,
	    Sub_EquipCrystal = 12,
	    Sub_AwakenMaterial = 13,
	    Sub_EquipMaterial = 14,
	    Sub_SweepTicket = 15,
	    Sub_RouletteTicket = 16,
	    Sub_EnergyPotion = 17,
	    Sub_EnchantCoin = 18,
	    Sub_GachaTicket = 19,
	    Sub_Gold = 20,
		
	}
}
