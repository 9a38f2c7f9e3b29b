using System.Collections;
using System.Collections.Generic;
using HRBall.DataModel;

namespace HRBall.Popup
{
	public partial class TeamInfoRecordPopup
	{
		/// <summary>
		/// Loads the season's ranked players of one difficulty for one stat and redraws that stat's row from them.
		/// </summary>
		private IEnumerator GetSingleLeagueRankingUserStatType(int season, SingleLeagueDifficultyEnum difficulty, PlayerStatType playerStatType)
		{
			return HttpApi.Send<List<SingleLeagueRankedPlayer>>(
				HttpApi.Call("GetSingleLeagueRankingUserStatType", "season", season, "difficulty", difficulty, "playerStatType", playerStatType),
				players => { this.ListSingleLeagueRankedPlayer[difficulty] = players; this.DrawRecord(difficulty, playerStatType); });
		}
	}
}
