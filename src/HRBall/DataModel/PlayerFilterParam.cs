namespace HRBall.DataModel
{
	/// <summary>
	/// What a player-list request asks for: the locker's players or the inventory's, and their order.
	/// </summary>
	public class PlayerFilterParam
	{
		public bool locker;
		public PlayerSortField sortOrder;
	}
}
