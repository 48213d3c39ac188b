/// <summary>
/// Where an analytics event comes from; sent as its text under DimensionName.PathName or Path.
/// </summary>
public enum PathName
{
	Admin,
	ArenaStore,
	BasicStore,
	ExchangeItem,
	GachaDiamond,
	GachaEvent,
	GachaGold,
	MysticalShop,
	Payment,
	PaymentPanel,
	RaidStore,
	RefreshArenaStore,
	RefreshBasicStore,
	RefreshMysticalShop,
	RefreshRaidStore,
	RefreshStage,
}
