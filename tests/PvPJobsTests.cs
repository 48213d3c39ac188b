using System;
using System.IO;
using Dorvimex.Game.Entity;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PvPJobsTests
{
	[Fact]
	public void Explore()
	{
		var w = new StreamWriter("/tmp/pvpx/out.txt") { AutoFlush = true };
		var oldOut = Console.Out; var oldErr = Console.Error;
		Console.SetOut(w); Console.SetError(w);
		try
		{
			using (var hall = new Hall())
			{
				Console.WriteLine("=== PvP");
				UI_MainPagePanel.Instance.PvP_OnClick();
				hall.Frames(30);
				Console.WriteLine("panel " + UI_MainUIManager.Instance.CurrentPanel);
				var pvp = UI_PvPPanel.Instance;
				foreach (var o in pvp.uiOpponents) Console.WriteLine("opp " + o.txtName.text + " " + o.txtExp.text + " " + o.txtPower.text);
				Console.WriteLine("quota " + hall.ClientPlayer.playerDBEntity.arenaQuota + " " + hall.ServerPlayer.playerDBEntity.arenaQuota + " " + pvp.txtRamainTimes.text);
				pvp.btnOnClick_BuyQuota(); hall.Frames(20);
				Console.WriteLine("quota " + hall.ClientPlayer.playerDBEntity.arenaQuota + " " + hall.ServerPlayer.playerDBEntity.arenaQuota + " " + pvp.txtRamainTimes.text + " alert " + TextAlertSystem.Instance.txtMessage.text);
				pvp.btnOnClick_ReleaseCooldown(); hall.Frames(20);
				Console.WriteLine("alert " + TextAlertSystem.Instance.txtMessage.text);
				pvp.btnOnClick_RefreshOpponent(); hall.Frames(20);
				foreach (var o in pvp.uiOpponents) Console.WriteLine("opp " + o.txtName.text + " " + o.txtExp.text + " " + o.txtPower.text);
				pvp.btnOnClick_RefreshOpponent(); hall.Frames(20);
				foreach (var o in pvp.uiOpponents) Console.WriteLine("opp " + o.txtName.text + " " + o.txtExp.text + " " + o.txtPower.text);
				pvp.uiOpponents[0].btnOnClick_Challenge(); hall.Frames(20);
				Console.WriteLine("panel " + UI_MainUIManager.Instance.CurrentPanel + " alert " + TextAlertSystem.Instance.txtMessage.text);
				UI_MainUIManager.Instance.GoBackPreviousConfig(); hall.Frames(5);
				UI_MainPagePanel.Instance.onClickRanking(); hall.Frames(30);
				foreach (Transform t in UI_RankingPanel.Instance.rankArea.transform) { var m = t.GetComponent<RankMember>(); Console.WriteLine("rank " + m.txtRank.text + " " + m.txtName.text + " " + m.txtValueName.text + " " + m.txtValue.text); }
				Console.WriteLine("self " + UI_RankingPanel.Instance.selfData.txtRank.text + " " + UI_RankingPanel.Instance.selfData.txtName.text);
				foreach (var a in new Action[] { () => UI_MainPagePanel.Instance.FarQuest_OnClick(), () => UI_MainPagePanel.Instance.onClickRaidBoss(), () => UI_MainPagePanel.Instance.onClickSummitPVP(), () => UI_MainPagePanel.Instance.onClickRanking(), () => UI_MainPagePanel.Instance.onClickGuild() })
				{
					UI_MainUIManager.Instance.GoBackPreviousConfig(); hall.Frames(5);
					Console.WriteLine("=== next");
					try { a(); } catch (Exception e) { Console.WriteLine("THROW " + e); }
					hall.Frames(30);
					Console.WriteLine("panel " + UI_MainUIManager.Instance.CurrentPanel + " alert " + TextAlertSystem.Instance.txtMessage.text);
				}
			}
		}
		finally { Console.SetOut(oldOut); Console.SetError(oldErr); w.Close(); }
	}
}
