namespace HRBall.DataModel
{
	/// <summary>
	/// The store a purchase was made in, as the game server's purchase calls name it.
	/// </summary>
	public enum MarketType
	{
		IOS
	}
}
