namespace Valvador.Http
{
	/// <summary>
	/// Values rise roughly with progress; Retrying (6) sits before Done, and the terminal states
	/// are Done, Aborted, Error and TimedOut (7-10).
	/// </summary>
	public enum HttpRequestStates : ushort
	{
		/// <summary>
		/// Initial state prior to ready
		/// </summary>
		Unsent			= 0,
		/// <summary>
		/// Ready, done sending headers to the NetStream, ready to send request body
		/// </summary>
		Opened			= 1,
		/// <summary>
		/// Request body being sent
		/// </summary>
		Sending			= 2,
		/// <summary>
		/// Done sending.  Instantaneous.
		/// </summary>
		Sent			= 3,
		/// <summary>
		/// Received the response headers, ready to get response body into memory
		/// </summary>
		HeaderReceived	= 4,
		/// <summary>
		/// Downloading response body
		/// </summary>
		Loading			= 5,
		/// <summary>
		/// Received some response, not fatal and trying again on a different owner.
		/// </summary>
		Retrying		= 6,
		/// <summary>
		/// Request done sending and the response received fully.
		/// </summary>
		Done			= 7,
		/// <summary>
		/// Abort has been called not being in that state before
		/// </summary>
		Aborted			= 8,
		/// <summary>
		/// A fatal error case occurred (non-response) and no more tries are possible.
		/// </summary>
		Error			= 9,
		/// <summary>
		/// Timed out by severs or application hitting internal timer.
		/// </summary>
		TimedOut		= 10
	}
	
	/// <summary>
	/// OK, Redirected, ClientError and ServerError are 2-5, the leading digit of the HTTP status
	/// class (e.g. 404 maps to 4); 0 means no result yet.
	/// </summary>
	public enum HttpResultStates : ushort
	{
		NotFinished	= 0,
		OK			= 2,
		Redirected	= 3,
		ClientError	= 4,
		ServerError	= 5,
		Aborted		= 6,
		TimedOut	= 7,
		Exception	= 8
	}
}
