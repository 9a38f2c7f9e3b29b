/*
 * Shows a breakdown of added team power: the total, then batter and pitcher subtotals, each split
 * into level-up, lineup-skill and facility parts. Open plays a sound, writes the nine labels, then
 * shows the popup.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Popup
{
	public class LineupTPDetailPopup : NGUIPopup
	{
		public PopupState Open(TeamPower teamPower)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_LINEUP");
			UpdateData(teamPower);
			return ShowPopup();
		}

		private void UpdateData(TeamPower teamPower)
		{
			// Only the total gets a leading plus sign. All values use digit grouping, e.g. 12345
			// becomes "+12,345" here and "12,345" below.
			NGUIUtils.Text(this.Find<UILabel>("TP/Total"), "+{0:#,##0}", teamPower.addedTeamPower);
			NGUIUtils.Text(this.Find<UILabel>("TP/BatterTotal"), "{0:#,##0}", teamPower.addedBatterTeamPower);
			NGUIUtils.Text(this.Find<UILabel>("TP/BatterGrowth"), "{0:#,##0}", teamPower.addedBatterTeamPowerByLevelUp);
			NGUIUtils.Text(this.Find<UILabel>("TP/BatterSkill"), "{0:#,##0}", teamPower.addedBatterTeamPowerByLineupSkill);
			NGUIUtils.Text(this.Find<UILabel>("TP/BatterFacility"), "{0:#,##0}", teamPower.addedBatterTeamPowerByTeamFacility);
			NGUIUtils.Text(this.Find<UILabel>("TP/PitcherTotal"), "{0:#,##0}", teamPower.addedPitcherTeamPower);
			NGUIUtils.Text(this.Find<UILabel>("TP/PitcherGrowth"), "{0:#,##0}", teamPower.addedPitcherTeamPowerByLevelUp);
			NGUIUtils.Text(this.Find<UILabel>("TP/PitcherSkill"), "{0:#,##0}", teamPower.addedPitcherTeamPowerByLineupSkill);
			NGUIUtils.Text(this.Find<UILabel>("TP/PitcherFacility"), "{0:#,##0}", teamPower.addedPitcherTeamPowerByTeamFacility);
		}

	}
}
