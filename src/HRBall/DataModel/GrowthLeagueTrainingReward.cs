/*
 * Groups a training reward kind with the player, the league result and the post-game experience
 * data.
 */
namespace HRBall.DataModel
{
	public class GrowthLeagueTrainingReward
	{
		public GrowthLeagueTrainingRewardEnum growthLegaueTrainingReward;
		public Player player;
		public GrowthLeagueResult growthLeagueResult;
		public PlayerExpDataAfterGame playerExpData;
	}
}
