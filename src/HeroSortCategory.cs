/// <summary>
/// The hero tabs: all heroes, or those of one class; a class's name matches its AttributeType, by
/// which the team arrangement filters.
/// </summary>
public enum HeroSortCategory
{
	All,
	Tank,
	Warrior,
	Ranger,
	Mage,
	Healer
}
