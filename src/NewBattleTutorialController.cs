using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

/// <summary>
/// The tutorial of a battle: the stage's tutorial steps show their text when their trigger comes
/// (StartGame, Wave_n, SkillCast, FeverStart) and go when their finish comes; the battle and its
/// gem board run on meanwhile, as the steps ask the player to link gems.
/// </summary>
public class NewBattleTutorialController : MonoBehaviour
{
	private static NewBattleTutorialController m_instance;
	public static NewBattleTutorialController Instance { get { return m_instance; } }

	public GameObject tutorialPanel;
	public Text txtTutorial;

	private List<BattleTutorialExcelEntity> m_steps = new List<BattleTutorialExcelEntity>();
	private BattleTutorialExcelEntity m_currentStep;

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		if (m_instance == this) {
			m_instance = null;
		}
	}

	public void Init()
	{
		m_steps.Clear();
		m_currentStep = null;
		BattleContorller battle = BattleContorller.Instance;
		if (battle != null && battle.normalFightData != null && BattleTutorialExcelManager.Instance.GetList != null) {
			m_steps = BattleTutorialExcelManager.Instance.GetList.FindAll(s => s.triggerStageId == battle.normalFightData.id);
		}
		if (tutorialPanel != null) {
			tutorialPanel.SetActive(false);
		}
	}

	public void OnStartGame()
	{
		onEvent("StartGame");
	}

	public void SetNextWave(int wave)
	{
		onEvent("Wave_" + wave);
	}

	public void OnSkillCast()
	{
		onEvent("SkillCast");
	}

	public void OnFeverStart()
	{
		onEvent("FeverStart");
	}

	private void onEvent(string condition)
	{
		if (m_currentStep != null && m_currentStep.finishCondition == condition) {
			m_currentStep = null;
			if (tutorialPanel != null) {
				tutorialPanel.SetActive(false);
			}
		}
		BattleTutorialExcelEntity step = m_steps.Find(s => s.triggerCondition == condition);
		if (step == null) {
			return;
		}
		m_steps.Remove(step);
		m_currentStep = step;
		if (txtTutorial != null) {
			txtTutorial.text = string.Join("\n", step.GetTextList().ConvertAll(t => t.tutorialContent).ToArray());
		}
		if (tutorialPanel != null) {
			tutorialPanel.SetActive(true);
		}
	}
}
