namespace HRBall.DataModel
{
	/// <summary>
	/// The sub-home reply: the signed-in user as the server has it now.
	/// </summary>
	public class SubHomeInfo
	{
		public User me;
	}
}
