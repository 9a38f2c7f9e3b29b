namespace HRBall.DataModel
{
	/// <summary>
	/// What the loading scene is given to go back to a lobby view: the view's name, and for
	/// RankingView whether it is reached from a match.
	/// </summary>
	public class LobbyLoadingParam
	{
		public string viewName;
		public bool isFromIngame;
	}
}
