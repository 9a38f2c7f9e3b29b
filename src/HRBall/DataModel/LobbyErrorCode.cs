namespace HRBall.DataModel
{
	/// <summary>
	/// ErrorResult codes after which the client goes back to the lobby. InvalidNormal: the request no
	/// longer fits the league's state (a growth-league round that can not be started any more). No file
	/// gives the server's number; this one is the client's own, and the server must send the same.
	/// </summary>
	public enum LobbyErrorCode
	{
		InvalidNormal = 300
	}
}
