using System;
using System.Linq;
using Dorvimex.Game.Entity;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[Collection("Engine")]
public class HeroesJobsTests
{
	readonly ITestOutputHelper output;
	public HeroesJobsTests(ITestOutputHelper output) { this.output = output; }

	void step(string name, Action a) { try { a(); output.WriteLine("ok " + name); } catch (Exception e) { output.WriteLine("FAIL " + name + ": " + string.Join("\n", e.ToString().Split('\n').Take(7))); } }

	[Fact]
	public void Explore()
	{
		using (var hall = new Hall())
		{
			step("list", () => { UI_MainPagePanel.Instance.OnClickHeroList(); hall.Frames(5); output.WriteLine("heroes " + UI_HeroListPanel.Instance.heroGrid.transform.childCount); });
			step("detail", () => { UI_HeroListPanel.Instance.heroGrid.transform.GetChild(0).GetComponent<RealHeroObject>().onClick(); hall.Frames(5); output.WriteLine("hero " + UI_HeroDetailPanel.Instance.CurrentHero.heroId + " " + UI_HeroDetailPanel.Instance.Name.text); });
			step("starErr", () => { var d = UI_HeroDetailPanel.Instance; output.WriteLine("cur " + d.CurrentHero.heroId); d.Evolution_OnClick(); hall.Frames(3); output.WriteLine("alert " + TextAlertSystem.Instance.txtMessage.text + " yesno " + UI_YesOrNoPopUp.Instance.m_isShow); });
			step("next", () => { UI_HeroDetailPanel.Instance.NextHeroButton_OnClick(); hall.Frames(5); output.WriteLine("hero " + UI_HeroDetailPanel.Instance.CurrentHero.heroId); });
			step("star", () => { var d = UI_HeroDetailPanel.Instance; while (d.CurrentHero.heroId != 1) d.NextHeroButton_OnClick(); d.Evolution_OnClick(); hall.Frames(2); UI_YesOrNoPopUp.Instance.Confirm_OnClick(); hall.Frames(40); output.WriteLine("star " + hall.ClientPlayer.heroDictionary[1].star + "/" + hall.ServerPlayer.heroDictionary[1].star + " text " + d.StarUpButtonText.text + " alert " + TextAlertSystem.Instance.txtMessage.text); });
			step("skill", () => { var d = UI_HeroDetailPanel.Instance; d.ShowSubPanel_OnClick(d.skillTabButton); hall.Frames(3); output.WriteLine("skill " + d.skillSubPanel.IsActive); });
			step("feed", () => { var d = UI_HeroDetailPanel.Instance; d.onClickFeedExp(); hall.Frames(3); var f = UI_FeedExpPopUp.Instance; f.onClickPlusLevel(); hall.Frames(2); f.onClickConfirm(); hall.Frames(40); output.WriteLine("exp " + hall.ClientPlayer.heroDictionary[1].exp + "/" + hall.ServerPlayer.heroDictionary[1].exp); });
			step("equipAll", () => { var d = UI_HeroDetailPanel.Instance; d.EquipAll_OnClick(); hall.Frames(2); UI_YesOrNoPopUp.Instance.Confirm_OnClick(); hall.Frames(40); output.WriteLine("equip " + hall.ClientPlayer.heroDictionary[1].equipDict.Count + "/" + hall.ServerPlayer.heroDictionary[1].equipDict.Count + " alert " + TextAlertSystem.Instance.txtMessage.text); });
			step("rank", () => { var d = UI_HeroDetailPanel.Instance; d.RankUp_OnClick(); hall.Frames(2); UI_YesOrNoPopUp.Instance.Confirm_OnClick(); hall.Frames(40); output.WriteLine("rank " + hall.ClientPlayer.heroDictionary[1].rank + "/" + hall.ServerPlayer.heroDictionary[1].rank + " alert " + TextAlertSystem.Instance.txtMessage.text); });
			step("leader", () => { var d = UI_HeroDetailPanel.Instance; d.onClickSetLeader(); hall.Frames(40); output.WriteLine("leader " + hall.ClientPlayer.playerDBEntity.LeaderHeroId + "/" + hall.ServerPlayer.playerDBEntity.LeaderHeroId + " " + d.leaderText.text); });
		}
	}
}
