using System.Collections.Generic;

namespace HRBall.DataModel
{
	/// <summary>
	/// A test start's forced result and choices (SingleLeagueReadyPopup's decision start); null in an
	/// ordinary start.
	/// </summary>
	public partial class LeagueGameStartParam
	{
		public GameDecision? gameDecision;

		public List<int> selects;
	}
}
