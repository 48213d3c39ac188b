using System.Collections.Generic;

/// <summary>
/// One team of the summit PvP test scene: its hero slots.
/// </summary>
[System.Serializable]
public class SummitPVPHeroTeam
{
	public List<FakeHeroPanel> heroes = new List<FakeHeroPanel>();
}
