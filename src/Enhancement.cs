/// <summary>
/// One stat change of an enhancement: its kind and amount.
/// </summary>
public class Enhance
{
	public enum EnhancementType
	{
		ATK_MUTIPLE = 0,
	}

	public EnhancementType type;
	public float value;

	public Enhance(EnhancementType type, float value)
	{
		this.type = type;
		this.value = value;
	}
}

/// <summary>
/// A timed buff put on a battle unit: an id, a duration in seconds and its stat changes, with
/// callbacks for when it starts and ends.
/// </summary>
public class Enhancement
{
	public int id;
	public float duration;
	public Enhance[] enhances;
	protected System.Action m_onEnable;
	protected System.Action m_onDisable;

	public Enhancement(int id, float duration, Enhance[] enhances)
	{
		this.id = id;
		this.duration = duration;
		this.enhances = enhances;
	}
}
