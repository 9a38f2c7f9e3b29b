using System.Collections.Generic;

namespace HRBall.DataModel
{
	/// <summary>
	/// The wish list of a trade listing: the player put up and the players offered for it.
	/// </summary>
	public class TradeWishPlayerList
	{
		public Player sellerPlayer;
		public List<Player> wishPlayers;
	}
}
