namespace HRBall.DataModel
{
	/// <summary>
	/// The reply to a growth league reward pick: the player it gave.
	/// </summary>
	public class GrowthLeagueRewardResult
	{
		public Player player;
	}
}
