/*
 * Previews one lineup edit (position swap, player swap, batting-order swap or substitution) before
 * it is applied. Each Open variant resets state through Initialize, builds `next` from the
 * caller's builder, applies the edit only to `next`, and sets flags for what the edit touches.
 * Refresh then draws team power, each player's PP and position text under both builders, and the
 * order and combo skill changes as next minus current. OnSyncPlayers re-resolves players in `next`
 * and cancels if the second player disappears. Applying the edit on OK is left to the caller, for
 * example through the returned state's OnOK.
 */
using UnityEngine;
using Valvador.UI;
using Valvador.NGUI;
using HRBall.View;
using HRBall.DataModel;
using HRBall.Components;
using Valvador.Data;

namespace HRBall.Popup
{
	public class CompareLineupPlayerPopup : NGUIPopup
	{
		[SerializeField]
		GameObject skillGroupButtonPrefab = null;

		/// <summary>
		/// `current` is the caller's builder; `next` is built from it and holds the previewed edit.
		/// </summary>
		LineupBuilder current;
		LineupBuilder next;

		long playerId1;
		long playerId2;

		/// <summary>
		/// These flags decide what GetPositionText and SetPP show. `substitute` makes Player1 draw
		/// from `current`, because the outgoing player is no longer in `next`'s lineup.
		/// </summary>
		bool changeOrder;
		bool changePosition;

		bool substitute;

		/// <summary>
		/// Resets every flag so a previous mode does not leak into this opening; it must run before
		/// the edit because it creates `next`.
		/// </summary>
		void Initialize(LineupBuilder builder, long playerId1, long playerId2)
		{
			current = builder;
			this.playerId1 = playerId1;
			this.playerId2 = playerId2;
			changeOrder = false;
			changePosition = false;
			substitute = false;
			next = new LineupBuilder(current);
		}

		public PopupState OpenSwapPosition(LineupBuilder builder, long playerId1, long playerId2)
		{
			Initialize(builder, playerId1, playerId2);
			changePosition = true;
			next.SwapLineupPosition(next.GetLineupPlayer(playerId1), next.GetLineupPlayer(playerId2));
			return ShowPopup();
		}

		public PopupState OpenSwapPlayer(LineupBuilder builder, long playerId1, long playerId2)
		{
			Initialize(builder, playerId1, playerId2);
			changeOrder = true;
			changePosition = true;
			// Swapping two players moves both their order and their position, so both flags are
			// set.
			next.SwapLineupPlayer(next.GetLineupPlayer(playerId1), next.GetLineupPlayer(playerId2));
			return ShowPopup();
		}

		public PopupState OpenSwapOrder(LineupBuilder builder, long playerId1, long playerId2)
		{
			Initialize(builder, playerId1, playerId2);
			changeOrder = true;
			next.SwapLineupOrder(next.GetLineupPlayer(playerId1), next.GetLineupPlayer(playerId2));
			return ShowPopup();
		}

		public PopupState OpenSubstitute(LineupBuilder builder, long playerId1, Player player2)
		{
			// For a substitution, playerId2 is the incoming player, who need not be in the current
			// lineup.
			Initialize(builder, playerId1, player2.id);
			changeOrder = true;
			changePosition = true;
			substitute = true;
			next.SubstitutePlayer(next.GetLineupPlayer(playerId1), player2);
			return ShowPopup();
		}

		protected override void OnFirstShow()
		{
			// A single skill-group button is shared by both player renderers, so switching the
			// group changes both panels together.
			var skillGroupButton = UIUtils.Instantiate(skillGroupButtonPrefab, Find<Transform>("Content/SkillButton"), null)
				.GetComponent<PlayerSkillGroupButton>();

			EventDelegate.Set(Find<UIButton>("Content/Detail").onClick, ShowSkillChange);

			Find<PlayerInfoRenderer>("Content/Player1").SkillRenderer.SkillGroupButton = skillGroupButton;
			Find<PlayerInfoRenderer>("Content/Player2").SkillRenderer.SkillGroupButton = skillGroupButton;

			Find<PlayerInfoRenderer>("Content/Player1").Card.LongPressAction = PlayerRenderer.LongPressActions.UnreleasableBigCard;
		}

		protected override void OnShow()
		{
			// Each show starts on the Ability skill group, whatever group was left selected last
			// time.
			Find<PlayerInfoRenderer>("Content/Player1").SkillRenderer.SkillGroupButton.SkillGroup = PlayerSkillGroup.Ability;

			Refresh();

			// During the tutorial, the next touches are OK and then the LineupView's Save button,
			// or the tutorial ends if the current view is not a LineupView.
			if (TutorialPopup.IsActive)
			{
				var popup = UIManager.Instance.Popup<TutorialPopup>();

				popup.AddTouch(this.Find<BoxCollider>("OK"));

				var view = UIManager.Instance.CurrentView as LineupView;
				if (view == null)
				{
					popup.AddEnd();
				}
				else
				{
					popup.AddTouch(view.Find<BoxCollider>("Buttons/Save"));
				}
			}
		}

		void OnSyncPlayers()
		{
			next.RefreshPlayers();

			// Player 2 must still resolve after the refresh; otherwise the popup cancels rather
			// than drawing a missing player.
			if (next.GetPlayer(playerId2) == null)
			{
				OnResult(PopupResults.Cancel);
			}
			else
			{
				Refresh();
			}
		}

		void Refresh()
		{
			var currTeamPower = current.TeamPower;
			var nextTeamPower = next.TeamPower;

			this.Find<UILabel>("Content/TP/Curr").Text("{0:#,##0}", currTeamPower);
			this.Find<UILabel>("Content/TP/Next").Text("{0:#,##0}", nextTeamPower);

			// The arrow and the next value are hidden when the edit leaves team power unchanged.
			Find("Content/TP/Arrow").SetActive(currTeamPower != nextTeamPower);
			Find("Content/TP/Next").SetActive(currTeamPower != nextTeamPower);

			SetPlayer("Content/Player1", substitute ? current : next, playerId1);
			SetPlayer("Content/Player2", next, playerId2);

			SetLineupSkill("Content/OrderSkill", next.OrderSkillTeamPower - current.OrderSkillTeamPower);
			SetLineupSkill("Content/ComboSkill", next.ComboSkillTeamPower - current.ComboSkillTeamPower);
		}

		/// <summary>
		/// A null entry means the player is not in the lineup and shows the farm text. With an
		/// order change, a starting batter shows its batting order and a starting pitcher shows its
		/// starting order with the position suppressed. With a position change, the position is
		/// appended after a space, so a player swap of batters gives order then position.
		/// </summary>
		string GetPositionText(LineupPlayer lineupPlayer)
		{
			var text = string.Empty;
			var change = changePosition;

			if (lineupPlayer == null)
			{
				text = Localization.Get("common_team_farm");
			}
			else
			{
				if (changeOrder && lineupPlayer.lineupOrder.IsStarter())
				{
					if (lineupPlayer.lineupOrder.IsBatter())
					{
						text += string.Format(Localization.Get("common_postion_battingLineup"), lineupPlayer.lineupOrder.GetOrder());
					}
					else
					{
						text += string.Format(Localization.Get("common_position_pitcher_startingOrder"), lineupPlayer.lineupOrder.GetOrder());
						change = false;
					}
				}

				if (change)
				{
					if (text.Length > 0)
					{
						text += " ";
					}

					text += lineupPlayer.lineupPosition.ToLocalizedString(false);
				}
			}

			return text;
		}

		void SetPP(string root, LineupBuilder lineupBuilder, Player player, bool highlight)
		{
			// The lineup entry is null when the player is not in this builder's lineup; the
			// position checks are then skipped and valid stays true.
			var lineupPlayer = lineupBuilder.GetLineupPlayer(player.id);
			var valid = true;
			var warning = false;

			if (changePosition && lineupPlayer != null)
			{
				var lineupPosition = lineupPlayer.lineupPosition;

				// Invalid means the player cannot play the position at all. The warning means they
				// can, but it is not their main position, and the badge shows their grade there.
				valid = player != null && lineupPosition.IsFit(player);

				warning = valid && !lineupPosition.IsFit(player.PlayerOrigin.mainPosition);

				if (warning)
				{
					this.Find<UILabel>("{0}/SubPosition/Label", root).LocalizedText("lineup_subPosition_badge", player.PlayerOrigin.GetPositionGrade(lineupPosition));
				}
			}

			// Only the column matching the builder the player was taken from is highlighted.
			this.Find<UISprite>(root).Enabled(highlight);
			Find("{0}/SubPosition", root).SetActive(warning);
			Find("{0}/InvalidPosition", root).SetActive(!valid);
			this.Find<UILabel>("{0}/PP", root).Text("{0:#,##0}", lineupBuilder.GetLineupAbility(player).Total);
			this.Find<UILabel>("{0}/Position", root).text = GetPositionText(lineupPlayer);
		}

		void SetPlayer(string root, LineupBuilder lineupBuilder, long playerId)
		{
			var player = lineupBuilder.GetPlayer(playerId);

			Find<PlayerInfoRenderer>(root).SkillRenderer.LineupBuilder = lineupBuilder;
			Find<DataHolder>(root).Data = player;

			// Both columns show the same player object, taken from lineupBuilder, and the PP and
			// position text are computed under each builder in turn.
			SetPP(root + "/Curr", current, player, current == lineupBuilder);
			SetPP(root + "/Next", next, player, next == lineupBuilder);
		}

		/// <summary>
		/// A change of zero counts as a gain and shows "+0" under Plus.
		/// </summary>
		void SetLineupSkill(string root, int change)
		{
			if (change >= 0)
			{
				this.Find<UILabel>("{0}/Plus", root).Text("+{0:#,##0}", change);
			}
			else
			{
				this.Find<UILabel>("{0}/Minus", root).Text("{0:#,##0}", change);
			}

			Find("{0}/Plus", root).SetActive(change >= 0);
			Find("{0}/Minus", root).SetActive(change < 0);
		}

		void ShowSkillChange()
		{
			// Opens the "LineupSkillComparePopup" variant of LineupSkillChangePopup to compare the
			// two builders directly.
			UIManager.Instance.Popup<LineupSkillChangePopup>("LineupSkillComparePopup").Open(current, next);
		}
	}
}
