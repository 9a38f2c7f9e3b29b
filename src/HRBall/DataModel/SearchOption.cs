namespace HRBall.DataModel
{
	/// <summary>
	/// Fields a search can match on.
	/// </summary>
	public enum SearchOption
	{
		TEAM_NAME, //팀이름
		ID, //아이디
	}
}
