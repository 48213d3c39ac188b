using Dorvimex.Game.Entity;

/// <summary>
/// A hero's icon (picture, frame, level, stars, element) where a panel shows one hero.
/// </summary>
public class HeroObject : RealHeroObject
{
	public void setHero(HeroDBEntity hero)
	{
		setData(hero);
	}
}
