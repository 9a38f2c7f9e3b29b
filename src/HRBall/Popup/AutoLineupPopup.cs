/*
 * Summarises how accepting the auto lineup would change team power. OnShow computes the current
 * team power fresh and shows it beside the auto value passed to Open, then shows the total,
 * batter, pitcher and added differences as auto minus current. OK hands the original and auto
 * lineups to LineupSkillChangePopup.
 */
using UnityEngine;
using Valvador.UI;
using HRBall.DataModel;
using Valvador;
using Valvador.NGUI;

namespace HRBall.Popup
{
	public class AutoLineupPopup : NGUIPopup
	{
		LineupType lineupType;
		TeamPower teamPower;
		Lineup original;
		Lineup auto;

		public PopupState Open(LineupType lineupType, Lineup original, Lineup auto, TeamPower teamPower)
		{
			this.lineupType = lineupType;
			this.original = original;
			this.auto = auto;
			this.teamPower = teamPower;

			return ShowPopup();
		}

		protected override void OnShow()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_LINEUP");

			// The current value is built from CommonData's players for this lineup type, not from
			// the original Lineup passed to Open.
			var currTeamPower = new TeamPower(CommonData.FindPlayers(lineupType), lineupType);

			ShowTeamPower("Content/CurrentTP", currTeamPower);
			ShowTeamPower("Content/AutoLineupTP", teamPower);

			// For example, auto 12,500 against current 12,000 shows "+500" under Up; against
			// 12,800 it shows "-300" under Down.
			ShowDifference("Content/Difference", teamPower.teamPower - currTeamPower.teamPower);
			ShowDifference("Content/Difference/Batter", teamPower.batterTeamPower - currTeamPower.batterTeamPower);
			ShowDifference("Content/Difference/Pitcher", teamPower.pitcherTeamPower - currTeamPower.pitcherTeamPower);
			ShowDifference("Content/Difference/Added", teamPower.addedTeamPower - currTeamPower.addedTeamPower, true);
		}

		protected override void OnResult(PopupResults result)
		{
			base.OnResult(result);
			if (result == PopupResults.OK)
			{
				UIManager.Instance.Popup<LineupSkillChangePopup>().Open(original, auto, lineupType);
			}
		}

		void ShowTeamPower(string to, TeamPower teamPower)
		{
			Find<UILabel>("{0}/Value", to).Text("{0:#,##0}", teamPower.teamPower);
			Find<UILabel>("{0}/Batter/Value", to).Text("{0:#,##0}", teamPower.batterTeamPower);
			Find<UILabel>("{0}/Pitcher/Value", to).Text("{0:#,##0}", teamPower.pitcherTeamPower);
			// The added bonus is always shown in parentheses with a leading plus.
			Find<UILabel>("{0}/Added/Value", to).Text("(+{0:#,##0})", teamPower.addedTeamPower);

			// Set replaces any earlier handler, so repeated shows do not stack clicks; the lambda
			// captures this column's teamPower, so each Added button opens its own details.
			EventDelegate.Set(Find<UIButton>("{0}/Added", to).onClick, () =>
			{
				UIManager.Instance.Popup<LineupTPDetailPopup>().Open(teamPower);
			});
		}

		/// <summary>
		/// Zero counts as an increase and shows "+0". The Down formats add no minus because the
		/// negative value formats its own sign, so -200 with parenthesis gives "(-200)".
		/// </summary>
		void ShowDifference(string to, int difference, bool parenthesis = false)
		{
			if (difference >= 0)
			{
				Find<UILabel>("{0}/Up/Value", to).Text(parenthesis ? "(+{0:#,##0})" : "+{0:#,##0}", difference);
			}
			else if (difference < 0)
			{
				Find<UILabel>("{0}/Down/Value", to).Text(parenthesis ? "({0:#,##0})" : "{0:#,##0}", difference);
			}

			Find("{0}/Up", to).SetActive(difference >= 0);
			Find("{0}/Down", to).SetActive(difference < 0);
		}
	}
}
