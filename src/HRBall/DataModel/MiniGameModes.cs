namespace HRBall.DataModel
{
	/// <summary>
	/// The mini-game modes the server has open: each derby's data, null when that mode is closed.
	/// </summary>
	public class MiniGameModes
	{
		public HomerunDerbyGameData homerun;
		public StrikeDerbyGameData strikeout;
	}
}
