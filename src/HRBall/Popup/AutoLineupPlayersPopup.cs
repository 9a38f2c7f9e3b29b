using UnityEngine;
using System;
using System.Collections.Generic;
using Valvador.UI;
using HRBall.DataModel;
using HRBall.View;
using HRBall.Components;
using Valvador.NGUI;
using Valvador.Data;

namespace HRBall.Popup
{
	public class AutoLineupPlayersPopup : NGUIPopup
	{
		enum Tabs
		{
			Batter,
			Pitcher,
		}

		/// <summary>
		/// Resolves one lineup slot into its lineup entry and its player, plus that player's lineup
		/// ability total from the same builder.
		/// </summary>
		class PlayerData
		{
			public LineupPlayer lineupPlayer;
			public Player player;
			public int pp;

			public PlayerData(LineupBuilder builder, LineupOrder lineupOrder)
			{
				lineupPlayer = builder.GetLineupPlayer(lineupOrder);
				player = builder.GetPlayer(lineupPlayer.playerId);
				pp = builder.GetLineupAbility(player).Total;
			}

			public bool IsBatter { 
				get {
					return lineupPlayer.lineupOrder.IsBatter();
				}
			}

			public bool IsPitcher { 
				get {
					return lineupPlayer.lineupOrder.IsPitcher();
				}
			}
		}

		/// <summary>
		/// One row: the same slot as filled in the current lineup and in the auto lineup.
		/// </summary>
		class ItemData
		{
			public PlayerData current;
			public PlayerData auto;
		}

		[SerializeField]
		GameObject itemPrefab = null;

		LineupType lineupType;
		Lineup lineup;
		Lineup autoLineup;
		/// <summary>
		/// Set in OnShow from the auto builder and read in OnResult, where it is forwarded rather
		/// than recomputed.
		/// </summary>
		TeamPower teamPower;

		public static void Open(LineupType lineupType, Lineup lineup)
		{
			// The popup opens only after the server answers, and the response becomes the auto
			// lineup.
			UIManager.Instance.WaitForResponse<Lineup>(
				HttpApi.CheckAutoLineup(lineupType), 
				(Lineup res) => {
					UIManager.Instance.Popup<AutoLineupPlayersPopup>().Open(lineupType, lineup, res);
				}
			);
		}

		public PopupState Open(LineupType lineupType, Lineup lineup, Lineup autoLineup)
		{
			this.lineupType = lineupType;
			this.lineup = lineup;
			this.autoLineup = autoLineup;
			return ShowPopup();
		}

		protected override void OnFirstShow()
		{
			LayerUtils.SetupTabs<Tabs>(this);
			// Both tabs hold the same ItemData rows, so they share one draw callback.
			Find<DataScrollPanel>("{0}/List/Scroll/Data", Tabs.Batter).RenderItem = OnDrawItem;
			Find<DataScrollPanel>("{0}/List/Scroll/Data", Tabs.Pitcher).RenderItem = OnDrawItem;
		}

		protected override void OnResult(PopupResults result)
		{
			base.OnResult(result);
			if (result == PopupResults.OK)
			{
				UIManager.Instance.Popup<AutoLineupPopup>().Open(lineupType, lineup, autoLineup, teamPower);
			}
		}

		protected override void OnShow()
		{
			LayerUtils.SelectTab(this, Tabs.Batter);

			var origin = CommonData.team.preferedTeam.Value;

			// Both builders use the same team origin and lineup type, and each resolves players
			// from the ids listed in its own lineup.
			var currBuilder = new LineupBuilder(origin, lineupType, lineup, CommonData.FindPlayers(lineup.lineupPlayers.ConvertAll((LineupPlayer lp) => lp.playerId)), null);
			var autoBuilder = new LineupBuilder(origin, lineupType, autoLineup, CommonData.FindPlayers(autoLineup.lineupPlayers.ConvertAll((LineupPlayer lp) => lp.playerId)), null);

			// The team power label shows the auto lineup's value, not the current one.
			teamPower = autoBuilder.GetTeamPower();
			this.Find<UILabel>("TP/Label").Text("{0:#,##0}", teamPower.teamPower);


			Find<ResetScrollPosition>("{0}/List/Scroll", Tabs.Batter).Reset();
			Find<ResetScrollPosition>("{0}/List/Scroll", Tabs.Pitcher).Reset();

			var list = new List<ItemData>();
			// Every LineupOrder value gets one row, so both lineups are expected to hold an entry
			// for each order.
			foreach (LineupOrder lineupOrder in Enum.GetValues(typeof(LineupOrder)))
			{
				var itemData = new ItemData();
				itemData.current = new PlayerData(currBuilder, lineupOrder);
				itemData.auto = new PlayerData(autoBuilder, lineupOrder);
				list.Add(itemData);
			}

			// The split uses the current side's order, which is the same order as the auto side's.
			// Orders that are neither batter nor pitcher appear in neither tab.
			Find<DataHolder>("{0}/List/Scroll/Data", Tabs.Batter).Data = list.FindAll((ItemData i) => i.current.IsBatter);
			Find<DataHolder>("{0}/List/Scroll/Data", Tabs.Pitcher).Data = list.FindAll((ItemData i) => i.current.IsPitcher);
		}

		void OnDrawItem(GameObject go, object value)
		{
			var itemData = (ItemData)value;
			// Only player ids are compared, so the same player in the same slot counts as no
			// change even if the PP differs.
			var noChange = itemData.current.player.id == itemData.auto.player.id;
			// Exactly one side is greyed: the current side when the player changed, the auto side
			// (and the arrow) when it did not.
			SetPlayerData(go.Find("Curr"), itemData.current.player, itemData.current.lineupPlayer, itemData.current.pp, !noChange);
			go.Find("Arrow/Disable").SetActive(noChange);
			SetPlayerData(go.Find("Auto"), itemData.auto.player, itemData.auto.lineupPlayer, itemData.auto.pp, noChange);
		}

		void SetPlayerData(GameObject go, Player player, LineupPlayer lineupPlayer, int pp, bool disable)
		{
			// Bullpen positions BP, RP and CL show their localized name in the Order column,
			// falling back to "-" when there is none; all other positions show the numeric order.
			switch (lineupPlayer.lineupPosition)
			{
				case LineupPosition.BP:
				case LineupPosition.RP:
				case LineupPosition.CL:
					go.Find<UILabel>("Order").text = lineupPlayer.lineupPosition.ToLocalizedString(true) ?? "-";
					break;
				default:
					go.Find<UILabel>("Order").text = lineupPlayer.lineupOrder.GetOrder().ToString();
					break;
			}
			
			go.Find<UISprite>("Table").TableCell2(lineupPlayer.lineupOrder.IsBatter());

			go.Find<UITexture>("Card").SmallPlayerCard(player);
			go.Find<UILabel>("Name").PlayerName(player);

			go.Find<UILabel>("Position/Label").text = lineupPlayer.lineupPosition.ToLocalizedString(true) ?? "-";
			// The position background reflects whether the player can play the assigned position.
			go.Find<UISprite>("Position").PositionBg(lineupPlayer.lineupPosition.IsFit(player));

			go.Find<UILabel>("PP").Text("{0:#,##0}", pp);

			go.Find("Disable").SetActive(disable);
		}
	}
}
