namespace Valvador.Http
{
	/// <summary>
	/// Tests on the request and result states.
	/// </summary>
	public static class HttpRequestStatesExtensions
	{
		/// <summary>
		/// Done, Aborted, Error or TimedOut: the request will not change any more.
		/// </summary>
		public static bool IsFinal(this HttpRequestStates state)
		{
			return state >= HttpRequestStates.Done;
		}

		/// <summary>
		/// The whole response arrived, whatever its status code.
		/// </summary>
		public static bool IsDone(this HttpRequestStates state)
		{
			return state == HttpRequestStates.Done;
		}

		public static bool IsOK(this HttpResultStates state)
		{
			return state == HttpResultStates.OK;
		}
	}
}
