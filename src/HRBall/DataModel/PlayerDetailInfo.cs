namespace HRBall.DataModel
{
	/// <summary>
	/// A growth league player's detail as the server gives it: the growth player, when his health is free again
	/// (UTC) and the health reward.
	/// </summary>
	public class PlayerDetailInfo
	{
		public GrowthPlayer growthPlayer;
		public long healthFreeUtc;
		public int healthReward;

		public void UpdateFrom(GrowthPlayer growthPlayer)
		{
			this.growthPlayer = growthPlayer;
		}
	}
}
