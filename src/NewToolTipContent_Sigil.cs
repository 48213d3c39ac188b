/*
 * Setting sigil stores it and writes its name, star and rank into the tooltip texts right away;
 * reading it returns the stored sigil.
 */
using Dorvimex.Game.Entity;
using UnityEngine.UI;

/// <summary>
/// A sigil's name, star and rank.
/// </summary>
public class NewToolTipContent_Sigil : NewToolTipContent
{
	public Text txtName;
	public Text txtStar;
	public Text txtRank;

	private SigilDBEntity m_sigil;
	public SigilDBEntity sigil
	{
		get
		{
			return m_sigil;
		}
		set
		{
			m_sigil = value;
			txtName.text = m_sigil.GetName;
			txtStar.text = m_sigil.star.ToString();
			txtRank.text = m_sigil.rank.ToString();
		}
	}
}
