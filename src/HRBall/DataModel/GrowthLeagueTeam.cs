namespace HRBall.DataModel
{
	/// <summary>
	/// A team of a growth league.
	/// </summary>
	public class GrowthLeagueTeam : LeagueTeam
	{
	}
}
