using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The marks of a summit PvP match's fights: each fight's mark shows a win or a loss in turn.
/// </summary>
public class SummitWaveController : MonoBehaviour
{
	public List<GameObject> winMarks = new List<GameObject>();
	public List<GameObject> loseMarks = new List<GameObject>();

	private int m_fightIndex;

	public void Init()
	{
		m_fightIndex = 0;
		foreach (GameObject mark in winMarks) {
			mark.SetActive(false);
		}
		foreach (GameObject mark in loseMarks) {
			mark.SetActive(false);
		}
	}

	public void Win()
	{
		showMark(winMarks);
	}

	public void Lose()
	{
		showMark(loseMarks);
	}

	private void showMark(List<GameObject> marks)
	{
		if (m_fightIndex < marks.Count) {
			marks[m_fightIndex].SetActive(true);
		}
		m_fightIndex++;
	}
}
