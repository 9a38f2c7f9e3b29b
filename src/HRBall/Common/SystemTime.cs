namespace HRBall.Common
{
	/// <summary>
	/// The client's clock as the server calls see it.
	/// </summary>
	public static class SystemTime
	{
		/// <summary>
		/// The current time, as near as the device's clock gives it.
		/// </summary>
		public static System.DateTime ApproximateNow
		{
			get { return System.DateTime.Now; }
		}
	}
}
