namespace HRBall.DataModel
{
	/// <summary>
	/// A mini-game stage's verdict (MgrMiniInGame.GetGameResult): NONE while it is played.
	/// </summary>
	public enum GameResult
	{
		NONE,
		SUCCESS,
		FAIL
	}
}
