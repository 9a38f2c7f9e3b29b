namespace HRBall.DataModel
{
	/// <summary>
	/// A team of a single league.
	/// </summary>
	public class SingleLeagueTeam : LeagueTeam
	{
	}
}
