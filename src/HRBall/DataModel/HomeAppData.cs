using System.Collections.Generic;

namespace HRBall.DataModel
{
	/// <summary>
	/// The home reply (/api/v1/users/home_app): the user's data at once, each part put into the
	/// data tree under its own path by UserSync.
	/// </summary>
	public class HomeAppData
	{
		/// <summary>
		/// The user's balls, as the server sends them (no screen reads their path).
		/// </summary>
		public object userBalls;
		/// <summary>
		/// The feature switches, as the server sends them (no screen reads their path).
		/// </summary>
		public object featureFlags;
		/// <summary>
		/// The team's ranking, as the server sends it (no screen reads its path).
		/// </summary>
		public object ranking;
		public Team team;
		public List<Player> players;
		public User user;
	}
}
