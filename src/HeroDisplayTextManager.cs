using Dorvimex.Game.Entity;

/// <summary>
/// Writes a hero attribute's line, e.g. "ATK 1200", from its total value.
/// </summary>
public class HeroDisplayTextManager
{
	private static HeroDisplayTextManager m_instance;
	public static HeroDisplayTextManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new HeroDisplayTextManager();
			}
			return m_instance;
		}
	}

	public string getDisplayString(HeroSingleAttribute attribute)
	{
		FightPowerExcelEntity data = attribute.getData();
		string name = data != null ? data.getName : attribute.attributeType.ToString();
		return string.Format("{0} {1}", name, UnityEngine.Mathf.FloorToInt(attribute.totalValue));
	}
}
