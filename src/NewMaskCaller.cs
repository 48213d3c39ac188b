/// <summary>
/// A caster that darkens the battle while it casts; the newest one is drawn over the mask.
/// </summary>
public class NewMaskCaller
{
	public BattleUnitController m_caster;
	public bool isSuperFX;
}
