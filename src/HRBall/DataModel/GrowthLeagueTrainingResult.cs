namespace HRBall.DataModel
{
	/// <summary>
	/// The reply to a growth league training: the reward it gave.
	/// </summary>
	public class GrowthLeagueTrainingResult
	{
		public GrowthLeagueTrainingReward growthLeagueTrainingReward;
	}
}
